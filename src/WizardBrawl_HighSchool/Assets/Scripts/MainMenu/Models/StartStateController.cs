/*
 * Runs the title screen. When the scene loads, it creates an update helper and a background
 * controller, hooks the logo animator's events and the input layer, and moves the start prompt
 * off-screen. When the logo's move-in animation ends, or on any continue press before that, the
 * logo is placed and the prompt blinks every 0.5 s. The next press plays the Rumble animation,
 * rumbles that controller, plays sounds and speeds the blinking to 0.075 s. When the rumble
 * animation ends, on a further press or on a mouse click, the state moves on, carrying the default
 * game type if one was given. Disable unhooks and destroys what the load created.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class StartStateController : AbstractBricksStateController
{
	/// <summary>
	/// Seconds between prompt toggles before the rumble starts; a full on-off cycle takes twice
	/// this.
	/// </summary>
	const float _TIME_BETWEEN_BLINKS = 0.5f;
	/// <summary>
	/// Toggle interval once the rumble has started, giving a fast flicker.
	/// </summary>
	const float _TIME_BETWEEN_BLINKS_STARTED = 0.075f;

	/// <summary>
	/// Animation event names sent by the logo's AnimationEventHandler. These two drive progress;
	/// the four below only play sounds.
	/// </summary>
	const string _MOVE_IN_COMPLETE = "MOVE_IN_COMPLETE";
	const string _RUMBLE_COMPLETE = "RUMBLE_COMPLETE";

	const string _SWOOSH = "SWOOSH";
	const string _GRASS_GROW = "GRASS_GROW";
	const string _FALLING_BRICK = "FALLING_BRICK";
	const string _BRICK_LAND = "BRICK_LAND";


	private string _nextState;
	private string _defaultGameType;

	private GameObject _updateHelper;
	private UpdateHandler _updateHandler;
	private GameObject _backgroundController;

	private GameObject _textObject;
	private RectTransform _textTransform;
	/// <summary>
	/// The prompt's real on-screen position, saved at load. Hiding parks the prompt at y 5000 and
	/// showing restores this value.
	/// </summary>
	private Vector2 _textPosition;

	private float _blinkTimer;

	/// <summary>
	/// Together with _rumbleStarted this tracks progress: not placed, placed, then rumbling. Each
	/// continue press moves one step on.
	/// </summary>
	private bool _logoPlaced = false;
	private bool _textOn;
	private bool _rumbleStarted = false;

	private InputActionLayer _inputLayer;

	private AudioEffect _crumbleAudio;
	private AnimationEventHandler _animationEventHandler;
	private Animator _animator;

	private MouseEventHandler _startMouseEventHandler;

	private TimedControllerRumbleEffect _timedControllerRumbleEffect;



	public StartStateController( string nextStateIn = "MAIN_MENU", string defaultGameTypeIn = null )
	{
		_nextState = nextStateIn;
		_defaultGameType = defaultGameTypeIn;

		_sceneName = "Start";
	}

	public override void Enable( string prevStateName, object data = null )
	{
		base.Enable( prevStateName, data );

		Singleton<InputViewManager>.instance.autoUpdate = true;
		
		// Reset on every Enable so that entering the state again restarts the sequence.
		_logoPlaced = false;
		_blinkTimer = 0f;
		
		_textOn = true;

		_rumbleStarted = false;
	}

	public override void Disable( string nextStateName )
	{
		_logoPlaced = false;

		// Each hook is removed only if it was created, since Disable may run before the scene
		// finished loading.
		if( _startMouseEventHandler != null )
		{
			_startMouseEventHandler.click -= _HandleStartClicked;
		}

		if( _backgroundController != null )
		{
			GameObject.Destroy( _backgroundController );
		}

		if( _inputLayer != null )
		{
			_inputLayer.action -= _HandleInput;
			Singleton<InputActionManager>.instance.ClearInputLayer( _inputLayer );
		}

		if( _timedControllerRumbleEffect != null )
		{
			_timedControllerRumbleEffect.Cleanup();
		}

		if( _animationEventHandler != null )
		{
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}

		// The helper field is cleared, so a second Disable skips this block.
		if( _updateHelper != null )
		{
			_updateHandler.update -= _HandleUpdate;
			GameObject.Destroy( _updateHelper );
			_updateHelper = null;
		}

		base.Disable( nextStateName );
	}

	protected override void _OnStateLoaded()
	{
		base._OnStateLoaded();

		// Per-frame work runs through an UpdateHandler on this helper GameObject, which Disable
		// destroys again.
		_updateHelper = new GameObject();
		_updateHelper.name =  "UpdateHelper";
		_updateHandler = _updateHelper.AddComponent< UpdateHandler >();
		_updateHandler.update += _HandleUpdate;

		_backgroundController = new GameObject();
		_backgroundController.name = "BackgroundController";
		_backgroundController.AddComponent< BackgroundController >();

		// LogoContainer must carry both an AnimationEventHandler and an Animator, because their
		// results are used directly.
		GameObject logoContainer = GameObject.Find( "LogoContainer" );
		_animationEventHandler = logoContainer.GetComponent< AnimationEventHandler >();
		_animationEventHandler.animationEvent += _HandleAnimationEvent;

		_animator = logoContainer.GetComponent< Animator >();

		new MusicPlayEffect( "AMBIENCE_MENU", "AMBIENT" ).Start();

		_textObject = GameObject.Find( "StartMessage" );
		_textTransform = _textObject.GetComponent< RectTransform >();
		// This is read before the prompt is moved away, so it holds the real position.
		_textPosition = _textTransform.anchoredPosition;

		// A click handled on UI Root leaves at once, skipping the logo and rumble steps.
		_startMouseEventHandler = GameObject.Find( "UI Root" ).AddComponent< MouseEventHandler >();
		_startMouseEventHandler.click += _HandleStartClicked;

		// y 5000 serves as the hidden position, here and whenever the blink turns the prompt off.
		_textTransform.anchoredPosition = new Vector2( 0f, 5000f );

		_inputLayer = Singleton<InputActionManager>.instance.GetNewInputLayer();
		_inputLayer.action += _HandleInput;
	}

	private void _LogoPlaced()
	{
		_textTransform.anchoredPosition = _textPosition;

		_logoPlaced = true;
	}

	private void _MoveToMainMenu()
	{
		// Unsubscribing first stops later presses from starting the transition again.
		_inputLayer.action -= _HandleInput;

		// With no default type, or no type whose name matches it, an empty setup is passed on.
		GameSetupData gameSetupData = new GameSetupData();
		if( _defaultGameType != null )
		{
			foreach( GameTypeModel gameType in Singleton<GameTypeAndModeManager>.instance.gameTypes )
			{
				if( gameType.type == _defaultGameType )
				{
					gameSetupData = new GameSetupData();
					gameSetupData.gameType = gameType;
					break;
				}
			}
		}

		_LeaveState( _nextState, gameSetupData );
	}

	private void _HandleUpdate()
	{
		if( _logoPlaced == true )
		{
			// Time builds up only after the logo is placed, so the prompt stays hidden during the
			// move-in.
			_blinkTimer += Time.deltaTime;

			// Example: before the rumble, a toggle happens once 0.5 s has built up, so the prompt
			// shows for 0.5 s and hides for 0.5 s. After the rumble the threshold is 0.075 s.
			if( ( _rumbleStarted == true && _blinkTimer >= _TIME_BETWEEN_BLINKS_STARTED ) || ( _rumbleStarted == false && _blinkTimer >= _TIME_BETWEEN_BLINKS ) )
			{
				// Setting the timer to zero instead of subtracting the threshold drops each
				// frame's overshoot.
				_blinkTimer = 0f;

				_textOn = !_textOn;

				if( _textOn == true )
				{
					_textTransform.anchoredPosition = _textPosition;
				}
				else
				{
					_textTransform.anchoredPosition = new Vector2( 0f, 5000f );
				}
			}
		}

		// The rumble effect is advanced here every frame once the second press has created it.
		if( _timedControllerRumbleEffect != null )
		{
			_timedControllerRumbleEffect.Update();
		}
	}

	private void _HandleAnimationEvent( string eventName )
	{
		if( eventName == _MOVE_IN_COMPLETE )
		{
			_LogoPlaced();
		}
		else if( eventName == _RUMBLE_COMPLETE )
		{
			// The end of the Rumble animation leaves the state even without a further press.
			_MoveToMainMenu();
		}
		else if( eventName == _SWOOSH )
		{
			MonoBehaviourSingleton<AudioManager>.instance.PlaySfx( "SFX_SWOOSH" );
		}
		else if( eventName == _GRASS_GROW )
		{
			MonoBehaviourSingleton<AudioManager>.instance.PlaySfx( "SFX_GRAS_GROW_1" );
		}
		else if( eventName == _FALLING_BRICK )
		{
			MonoBehaviourSingleton<AudioManager>.instance.PlaySfx( "SFX_BRICK_FALL" );
		}
		else if( eventName == _BRICK_LAND )
		{
			MonoBehaviourSingleton<AudioManager>.instance.PlaySfx( "SFX_BRICK_NUDGE" );
			MonoBehaviourSingleton<AudioManager>.instance.PlaySfx( "SFX_MENU_CRUMBLE" );
		}
	}

	private void _HandleInput( string action, float value )
	{
		// Action names carry a controller id as a suffix, so each known id is tried to find which
		// controller pressed.
		foreach( string controllerId in ControllerId.ALL )
		{
			if( action == "CONTINUE" + controllerId || action == "START_GAME" + controllerId )
			{
				// Only positive values count, so a value of 0 is ignored.
				if( value > 0f )
				{
					if( _logoPlaced == true && _rumbleStarted == true )
					{
						_MoveToMainMenu();
					}
					else if( _logoPlaced == true )
					{
						_animator.Play( "Rumble" );
						_rumbleStarted = true;

						_timedControllerRumbleEffect = new TimedControllerRumbleEffect( 255, 0, 0.3f, true );
						// The rumble goes to the user behind the controller that pressed.
						_timedControllerRumbleEffect.SetUser( MonoBehaviourSingleton<UserManager>.instance.GetUserByControllerId( controllerId ) );
						_timedControllerRumbleEffect.Start();

						new AudioEffect( "SFX_GAME_START" ).Start();
						new AudioEffect( "SFX_BRICK_PLACED_HEAVY" ).Start();
						new AudioEffect( "SFX_MENU_CRUMBLE" ).Start();
					}
					else
					{
						// A press before the move-in ends skips it: the prompt appears and the
						// animator jumps to Idle.
						_LogoPlaced();
						_animator.Play( "Idle" );
					}
				}
			}
		}
	}

	/// <summary>
	/// Sign-in changes are ignored on this screen.
	/// </summary>
	protected override void _HandleUserSignedInOrOut( IUser user )
	{

	}

    private void _HandleStartClicked()
    {
        _MoveToMainMenu();
    }
}
