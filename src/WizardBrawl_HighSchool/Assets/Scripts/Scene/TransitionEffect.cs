/*
 * Fades a full-screen black image in or out over the UI and blocks input while it does. Setup runs
 * lazily from _Start: it instantiates the black screen and a hidden spinner under UI Root, or
 * under the HUD container, and turns input off. _Start then tweens the image alpha to 0 for a
 * transition in, or to 1 for a transition out, and signals completion at once. A transition out
 * turns input back on early through a timer. It also shows the spinner if the owner keeps calling
 * Update for more than 3 s. When the fade ends, input is turned on, the screen is hidden after a
 * transition in, and _OnFinish is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TransitionEffect : AbstractEffect
{
    /// <summary>
    /// The product comes to about 0.0768 s of fade.
    /// </summary>
    const float _TRANSITION_TIME = 0.256103f * 0.3f;
	const float _TRANSITION_OUT_TIME_LIMIT = 3f;

	public float delay = 0f;

	private bool _transitionIn;

	private GameObject _blackScreen;
	private Tweener _fadeTween;
	private Timer _inputTimer;
	private GameObject _spinner;
	private float _transitionOutTime;


	/// <summary>
	/// true fades from black to clear; the default fades to black.
	/// </summary>
	public TransitionEffect( bool transitionIn = false )
		: base( true )
	{
		_transitionIn = transitionIn;
	}

	protected override void _Cleanup()
    {
        PartialCleanup();

		GameObject.Destroy( _spinner );
        GameObject.Destroy( _blackScreen );
    }

	public void Update()
	{
		if( _inputTimer != null )
		{
			_inputTimer.Update();
		}

		if( !_transitionIn )
		{
			_transitionOutTime += Time.deltaTime;

			// The spinner appears once more than 3 s pass without KillSpinner resetting the count.
			if( !_spinner.activeSelf && _transitionOutTime > _TRANSITION_OUT_TIME_LIMIT )
			{
				_spinner.SetActive( true );
			}
		}
	}

	public void Setup()
	{
		// A second Setup call returns here without instantiating again.
		if( _blackScreen != null )
		{
			return;
		}

		GameObject uiRoot = GameObject.Find( "UI Root" );
		if( uiRoot == null )
		{
			uiRoot = GameObject.Find( "UI HUD/Container" );
		}

		_blackScreen = Singleton<ResourceManager>.instance.InstantiateByName( "BLACK_SCREEN", Vector3.zero, uiRoot );
		_spinner = Singleton<ResourceManager>.instance.InstantiateByName( "SPINNER", Vector3.zero, uiRoot );

		RectTransform r = _spinner.GetComponent<RectTransform>();
		// Both anchors at the bottom-right corner, with the offset, put the spinner 100 units in
		// from the right and bottom edges.
		r.anchorMin = new Vector2( 1.0f, 0.0f );
		r.anchorMax = new Vector2( 1.0f, 0.0f );
		r.anchoredPosition = new Vector2( -100.0f, 100.0f );

		_spinner.SetActive( false );

		Image i = _blackScreen.GetComponent< Image >();

		// The starting alpha is the opposite of the tween's target: opaque for a fade in, clear
		// for a fade out.
		if( _transitionIn == true )
		{
			Color currentColor = i.color;
			currentColor.a = 1f;
			i.color = currentColor;
		}
		else
		{
			i.color = Color.clear;
		}

		Singleton<InputActionManager>.instance.inputEnabled = false;
	}

	public void KillSpinner()
	{
		_transitionOutTime = 0;
		_spinner.SetActive( false );
	}

    public void PartialCleanup()
    {
		// _spinner is used directly, so PartialCleanup needs Setup to have run first.
		_spinner.SetActive( false );
		
        if( _fadeTween != null && _fadeTween.IsActive() )
        {
            _fadeTween.Kill();
        }

		_fadeTween = null;

        if( _inputTimer != null )
        {
            _inputTimer.complete -= _HandleInputTimerComplete;
            _inputTimer = null;
        }

        // Input is turned back on even when the fade is stopped part way.
        Singleton<InputActionManager>.instance.inputEnabled = true;
    }

	protected override void _Start()
	{
		if( _blackScreen == null )
		{
			Setup();
		}

		_blackScreen.SetActive( true );

		Image i = _blackScreen.GetComponent< Image >();

		if( !_transitionIn )
		{
			// Example: with delay 0, input comes back after about 0.023 s, which is 0.0768 times
			// 0.3, well before the fade ends.
			_inputTimer = new Timer( delay + ( _TRANSITION_TIME * 0.3f ) );
			_inputTimer.complete += _HandleInputTimerComplete;
		}

		_transitionOutTime = 0f;

		float endValue = _transitionIn ? 0f : 1f;
		
		// SetUpdate(true) runs the tween on unscaled time, so it still plays while Time.timeScale
		// is 0.
		_fadeTween = i.DOFade( endValue, _TRANSITION_TIME ).SetDelay( delay ).OnComplete( _HandleFadeComplete ).SetUpdate( true );

		// Completion is signalled right away; the end of the fade is reported separately through
		// _OnFinish.
		_OnComplete();
	}

	private void _HandleFadeComplete()
	{
		Singleton<InputActionManager>.instance.inputEnabled = true;
		
		if( _transitionIn == true )
		{
			_blackScreen.SetActive( false );
		}
		
		_OnFinish();
	}

	private void _HandleInputTimerComplete( Timer obj )
	{
		_inputTimer.complete -= _HandleInputTimerComplete;
		Singleton<InputActionManager>.instance.inputEnabled = true;
	}
}
