using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

// INFO - Display's the player's health onscreen using the heart accessory icons.
public class WizardHealthView : AbstractDataModelView<int>, IInjectable, IUserInjectable
{
	// FIELDS --------------------------------------------------------------------------------------

	private const float							_HEART_SPACING = 1.3f;
	private const float							_HEART_START_Y = -0.3f;
	private const float							_HEART_ODD_Y_OFFSET = -0.5f;
	private const int							_NUM_HEARTS_IN_ROW = 3;

	private const float							_HEART_BLINK_TIME = 0.7f;
	private const float							_HEART_BLINK_INTERVAL = 1.5f;
																					
	public GameObject							lastUpdatedHeart { get; private set; }

	private List<GameObject>					_hearts;
	private GameObject 							_heart1Copy;
	private SpriteRenderer 						_heart1CopyRenderer;
	private List<Tweener>						_heartTweens;
	private List<Sequence>						_heartSequences;
	private bool								_firstViewUpdate;
	private Dictionary<GameObject, bool>		_activeHearts;

	private int									_maxHealth;

	private Timer								_blinkTimer;		// Timer between each time the player's heart blinks before getting hit.
	private DataModelBool						_invincibleModel;	// Blink the player's heart when invincibility is off.
	private bool								_instantUpdate;		// Whether to update hearts instantly, without tweens

	private IUser 								_user;				// Used for player-specific controller rumble
	private int 								_numBlinks;

	// CONSTRUCTOR ---------------------------------------------------------------------------------

	public WizardHealthView( DataModelInt model, GameObject skin, DataModelBool invincibleModel, bool instantUpdate = false ) : base( model, skin )
	{
		_maxHealth = model.value;
		_hearts = new List<GameObject>();
		_activeHearts = new Dictionary<GameObject, bool>();

		// Hearts are laid out in rows of 3. With 5 max health, row 0 holds 3 hearts at y -0.3 and
		// row 1 holds 2 at y -1.6.
		for( int i = 0; i < _maxHealth; i += _NUM_HEARTS_IN_ROW )
		{
			int numHeartsThisRow = System.Math.Min( _NUM_HEARTS_IN_ROW, _maxHealth - i );		// The last row might not contain $_NUM_HEART_IN_ROW hearts
			float yPos = _HEART_START_Y - Mathf.Floor( i / 3 ) * _HEART_SPACING;

			_PlaceHeartsPerRow( skin, numHeartsThisRow, yPos );
		}

		// Create a copy of the first heart, used for the blinking effect
		if( _maxHealth > 0 )
		{
			var heart1Container = Singleton<ResourceManager>.instance.InstantiateByName( "WIZARD_HUD_HEART", _hearts[0].transform.localPosition, _skin );
			WBTools.SetLayerRecursively( heart1Container, _skin.layer, WBTools.LayerType.ANY );

			_heart1Copy = WBTools.FindChildByName( heart1Container, "Filled" );
			GameObject.Destroy( WBTools.FindChildByName( heart1Container, "Empty" ) );
			_heart1CopyRenderer = _heart1Copy.GetComponent< SpriteRenderer >();
			_heart1CopyRenderer.color = Color.clear;
		}

		_invincibleModel = invincibleModel;

		if( _invincibleModel != null )
			_invincibleModel.valueChanged += _HandleInvincibleStateChanged;

		_instantUpdate = instantUpdate;

		// lastUpdatedHeart defaults to the last heart until health changes.
		if( _hearts.Count > 0 )
			lastUpdatedHeart = _hearts[_hearts.Count - 1];
		_dataModel.valueChanged += _HandleValueChanged;

		// The first update staggers the pop-ins by 0.3 s per heart.
		_firstViewUpdate = true;
		_UpdateView();
	}

	// PROPERTIES ----------------------------------------------------------------------------------

	private DataModelInt _dataModel
	{
		get { return (DataModelInt)_model; }
	}

	// METHODS -------------------------------------------------------------------------------------

	public override void Cleanup()
	{
		if( _dataModel != null )
			_dataModel.valueChanged -= _HandleValueChanged;

		if( _invincibleModel != null )
			_invincibleModel.valueChanged -= _HandleInvincibleStateChanged;

		if ( _blinkTimer != null )
			_blinkTimer.complete -= _HandleBlinkComplete;
	}

	private void _CleanupTweens()
	{
		if( _heartSequences != null )
		{
			foreach( var tween in _heartSequences )
			{
				if( tween != null && tween.IsActive() )
					tween.Kill();
			}

			_heartSequences = null;
		}

		if( _heartTweens != null )
		{
			foreach( var tween in _heartTweens )
			{
				if( tween != null && tween.IsActive() )
					tween.Kill();
			}

			_heartTweens = null;
		}
	}

	public void Update()
	{
		if( _blinkTimer != null )
			_blinkTimer.Update();
	}

	public void UpdateView()
	{
		_UpdateView();
	}

	public override void Show( bool instant = false )
	{
		_skin.SetActive( true );
	}

	public override void Hide( bool instant = false )
	{
		_skin.SetActive( false );
	}

	public void SetUser( IUser user )
	{
		_user = user;
	}

	protected override void _UpdateView()
	{
		float currHealth = _dataModel.value;
		// Earlier sequences are killed before rebuilding so that no heart is driven by two scale
		// animations at once.
		_CleanupTweens();
		_heartSequences = new List<Sequence>();
		_heartTweens = new List<Tweener>();

		for( int i = 0; i < _hearts.Count; i++ )
		{
			GameObject heart = _hearts[i];

			// Get our heart's two pieces: filled and empty
			GameObject filled = WBTools.FindChildByName( heart, "Filled" );
			GameObject empty = WBTools.FindChildByName( heart, "Empty" );

			// There's still health left. Show the filled heart piece.
			if( currHealth >= ( i + 1 ) )
			{
				bool wasDisabled = !_activeHearts[heart];
				_activeHearts[heart] = true;
				// The pop waits the blink time as well. On the first update, heart 2 starts after
				// 0.6 + 0.7 = 1.3 s.
				float additionalDelay = _firstViewUpdate ? i * 0.3f : 0f;

				if( wasDisabled ) 
				{
					// Start by hiding it (as it was previously deactivated)
					filled.transform.localScale = new Vector3( 0, 0, 1 );

					// Squench down a bit, then scale back to normal
					Sequence sequence = DOTween.Sequence();
					sequence.Append(
						filled.transform.DOScale( 1.6f, 0.2f )
							.SetEase( Ease.OutQuad ).SetDelay( additionalDelay + _HEART_BLINK_TIME )
					);
					sequence.Append(
						filled.transform.DOScale( 1.0f, 0.75f )
							.SetEase( Ease.OutElastic )
					);
					_heartSequences.Add( sequence );

					// Hide the empty heart piece
					empty.transform.localScale = Vector3.zero;
				}
				else
				{
					// Show the filled heart piece and hide the empty heart piece
					filled.transform.localScale = Vector3.one;
					empty.transform.localScale = Vector3.zero;
				}
			}
			// No health left. Show the empty heart piece.
			else
			{
				// Disable only this heart, not all hearts previously checked
				_activeHearts[heart] = false;
				filled.transform.localScale = Vector3.zero;
				empty.transform.localScale = Vector3.one;
			}
		}

		_firstViewUpdate = false;
	}

	private void _PlaceHeartsPerRow( GameObject skin, int numHeartsThisRow, float yPos )
	{
		// This centres each row. A full row gives x of -1.3, 0 and 1.3; a row of 2 gives -0.65 and
		// 0.65.
		float xPos = ( ( numHeartsThisRow - 1 ) * -0.5f ) * _HEART_SPACING;		// Center the row of hearts on screen

		for( int i = 0; i < numHeartsThisRow; i++ )
		{
			float currYPos = yPos;

			// Hearts with an odd index should be lowered on the y axis.
			// This creates a pretty arrangement of hearts when hearts spill into the second row.
			if( i % 2 != 0 )
				currYPos += _HEART_ODD_Y_OFFSET;
			
			// i is always below 3 here, so i % _NUM_HEARTS_IN_ROW equals i.
			var heart = Singleton<ResourceManager>.instance.InstantiateByName( "WIZARD_HUD_HEART", new Vector3( ( i % _NUM_HEARTS_IN_ROW ) * _HEART_SPACING + xPos, currYPos ), _skin );
			WBTools.SetLayerRecursively( heart, _skin.layer, WBTools.LayerType.ANY );

			// Every heart starts inactive, so the first _UpdateView pops in each filled heart.
			_activeHearts[heart] = false;
			_hearts.Add( heart );
		}
	}

	private void _Blink()
	{
		new LocalAudioEffect( "SFX_HEART_BLINK", 1.0f, 0f, 1f ).Start();

		// Do slight rumble effect while blinking. The pulse gets weaker with each blink.
		if( _numBlinks < 3 )
		{
			// Rumble strength is 1, 2/3 and 1/3 for the first three blinks, then stops. _numBlinks
			// resets whenever invincibility changes.
			PS4ControllerAudioEffect heartBlinkEffect = new PS4ControllerAudioEffect( "SFX_HEART_BLINK", ( 3f - _numBlinks ) / 3f, 1f );
			heartBlinkEffect.SetUser( _user );
			heartBlinkEffect.Start();
		}

		// Visual Blink
		_heart1Copy.transform.localScale = Vector3.one;
		_heart1CopyRenderer.color = Color.white;
		_heart1Copy.transform.DOScale( 2f, _HEART_BLINK_TIME );
		_heart1CopyRenderer.DOFade( 0, _HEART_BLINK_TIME );

		// Create a new timer that will make heart blink again soon
		_blinkTimer = new Timer( _HEART_BLINK_INTERVAL, false );
		_blinkTimer.complete += _HandleBlinkComplete;

		_numBlinks++;
	}

	// EVENT HANDLING ------------------------------------------------------------------------------

	private void _HandleValueChanged( int newValue, int prevValue )
	{
		// Remember the last heart updated to use when saving/loading the heart's position
		if( prevValue < _hearts.Count )
			lastUpdatedHeart = _hearts[prevValue];
		
		// Health is above one again: stop blinking and show the first heart
		if( newValue > 1 )
		{
			// Kill the currently playing blink timer if health changed in the middle of the timer. 
			if ( _blinkTimer != null )
			{
				_blinkTimer.complete -= _HandleBlinkComplete;
				_blinkTimer = null;
			}

			// This indexes heart 0 without a check, so it needs at least one heart.
			_hearts[0].SetActive( true );
		}

		// Without instantUpdate, hearts only redraw when UpdateView is called.
		if( _instantUpdate )
			_UpdateView();
	}

	private void _HandleBlinkComplete( Timer obj )
	{
		_Blink();
	}

	private void _HandleInvincibleStateChanged( bool newValue, bool prevValue )
	{
		_numBlinks = 0;

		// Blinking starts only when invincibility ends at 1 health or less and no blink chain is
		// already running.
		if( !newValue 	// If player is no longer invincible
			&& _dataModel.value <= 1			// If player is about to die
			&& _blinkTimer == null )			// A blink timer isn't already playing
			_Blink();
	}
}
