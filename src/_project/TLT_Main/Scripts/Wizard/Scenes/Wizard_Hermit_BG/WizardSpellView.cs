/*
 * Shows the spell named by a string model as an icon over a light or dark background inside the
 * skin's spell container. Visibility is driven by an Animator's ShowState integer. The constructor
 * finds the container and Animator, subscribes, and renders the current value once, and each
 * change renders again. A known spell rebuilds the background and icon and starts a short blink
 * that Update plays frame by frame. An empty, unknown or used value hides the view, and the used
 * case gets its own animator state.
 */
using UnityEngine;

// INFO - Displays the currently equipped spell.
public class WizardSpellView : AbstractDataModelView< string >, IUpdatable
{
	// FIELDS --------------------------------------------------------------------------------------

	private const float 	_ICON_SCALE = 1;
	private const float		_BLINK_START_DELAY = 0.15f;
	/// <summary>
	/// Number of full fade cycles played within _BLINK_TIME seconds.
	/// </summary>
	private const float		_BLINK_COUNT = 5;
	private const float		_BLINK_TIME = 1.5f;

	/// <summary>
	/// Values written to the Animator's ShowState parameter.
	/// </summary>
	private const int 		_SHOW_STATE = 1;
	private const int 		_HIDE_STATE = 0;
	private const int		_HIDE_USED_STATE = 2;

	private GameObject 		_iconContainer;
	private GameObject 		_icon;
	private GameObject		_background;
	private Animator 		_animator;
	/// <summary>
	/// Set by Show and cleared by _Hide. It keeps repeated spells from showing again and limits
	/// hiding to a shown view.
	/// </summary>
	private bool 			_showing;

	private bool			_blinking;
	private float			_blinkTime;
	private float			_blinkDelayTime;

	// CONSTRUCTOR ---------------------------------------------------------------------------------

	public WizardSpellView( DataModelString model, GameObject skin ) : base( model, skin )
	{
		_iconContainer = WBTools.FindChildByName( _skin, "SpellCloud/SpellContainer" );
		_animator = _skin.GetComponent< Animator >();

		_dataModel.valueChanged += _HandleValueChanged;

		_UpdateView();
	}

	// PROPERTIES ----------------------------------------------------------------------------------

	public GameObject iconContainer
	{
		get { return _iconContainer; }
	}

	private DataModelString _dataModel
	{
		get { return (DataModelString)_model; }
	}

	// METHODS -------------------------------------------------------------------------------------

	public override void Cleanup()
	{
		if( _dataModel != null )
			_dataModel.valueChanged -= _HandleValueChanged;
	}

	public void Update()
	{
		if( _blinking )
		{
			_blinkDelayTime += Time.deltaTime;

			if( _blinkDelayTime > _BLINK_START_DELAY )
			{
				_blinkTime += Time.deltaTime;

				// Alpha is cos(2π·5·t/1.5)/2 + 0.5. It starts at 1 and dips to 0 five times over
				// 1.5 s. At t = 0.15 s the cosine argument is π, so alpha is 0.
				_SetIconAlpha( Mathf.Cos( _blinkTime * Mathf.PI * 2 * _BLINK_COUNT / _BLINK_TIME ) / 2 + 0.5f );
			}

			// The blink lasts the 0.15 s delay plus 1.5 s, after which alpha is set back to 1.
			if( _blinkTime > _BLINK_TIME )
				_StopBlinking();
		}
	}

	public override void Show( bool instant = false )
	{
		_animator.SetInteger( "ShowState", _SHOW_STATE );
		_showing = true;
	}

	public override void Hide( bool instant = false )
	{
		_Hide( _HIDE_STATE );
	}

	protected override void _UpdateView()
	{
		string spellId = _dataModel.value;

		// A spell is shown only if its id is non-empty, is not the used marker, and is known to
		// the SpellManager.
		if( !string.IsNullOrEmpty( spellId ) && spellId != TurnSpell.USED_SPELL && Singleton<SpellManager>.instance.HasSpell( spellId ) )
		{
			if( !_showing )
				Show();

			AbstractSpell spell = Singleton<SpellManager>.instance.GetSpell( spellId );

			// Destroys every child of the container, not only the previous icon and background.
			// Unity destroys them at the end of the frame, so old and new objects briefly coexist.
			_ClearIconObjects();

			if( spell.light )
				_background = Singleton<ResourceManager>.instance.InstantiateByName( ResourceName.WIZARD_ + "WHITE_SPELL_SLOT_BG", Vector3.zero, _iconContainer );
			else
				_background = Singleton<ResourceManager>.instance.InstantiateByName( ResourceName.WIZARD_ + "BLACK_SPELL_SLOT_BG", Vector3.zero, _iconContainer );

			_background.transform.localScale = new Vector3( 1f, 1f, 1f );

			_icon = Singleton<ResourceManager>.instance.InstantiateByName( ResourceName.WIZARD_ + spell.iconResource, Vector3.zero, _iconContainer );
			_icon.transform.localScale = new Vector3( 1f, 1f, 1f );

			_icon.GetComponent< Renderer >().sortingOrder = 2;

			WBTools.SetLayerRecursively( _background, _iconContainer.layer, WBTools.LayerType.ANY );
			WBTools.SetLayerRecursively( _icon, _iconContainer.layer, WBTools.LayerType.ANY );

			_StartBlinking();
		}
		else
		{
			// Only a shown view is hidden. The used marker plays its own hide state and any other
			// value plays the plain hide.
			if( _showing )
			{
				if( spellId == TurnSpell.USED_SPELL )
					_HideUsed();
				else
					Hide();
			}

			_StopBlinking();
		}
	}

	private void _SetIconAlpha( float alpha )
	{
		// Both renderers are set to white with the given alpha, replacing any other tint.
		if( _icon != null )
			_icon.GetComponent< SpriteRenderer >().color = new Color( 1f, 1f, 1f, alpha );

		if( _background != null )
			_background.GetComponent< SpriteRenderer >().color = new Color( 1f, 1f, 1f, alpha );
	}

	private void _ClearIconObjects()
	{
		GameObject[] gos = WBTools.GetChildGameObjects( _iconContainer );

		for( int i = 0; i < gos.Length; i++ )
			GameObject.Destroy( gos[i] );
	}

	private void _StartBlinking()
	{
		_blinking = true;
		_blinkTime = 0f;
		_blinkDelayTime = 0f;
	}

	private void _StopBlinking()
	{
		_SetIconAlpha( 1f );
		_blinking = false;
	}

    private void _HideUsed()
	{
		_Hide( _HIDE_USED_STATE );
	}

	private void _Hide( int showState )
	{
		// The ShowState write is skipped while the Animator isn't initialized, but _showing is
		// cleared either way.
		if( _animator.isInitialized )
			_animator.SetInteger( "ShowState", showState );
		
		_showing = false;
	}

	private void _HandleValueChanged( string newValue, string prevValue )
	{
		_UpdateView();
	}
}
