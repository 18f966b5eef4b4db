/*
 * Grows a brick with a short scale tween. At the same moment it hands a camera shake, a controller
 * rumble and a rumble sound to the game controller as effects. The camera container, game
 * controller and user must be injected through the setters before Apply, because Apply passes them
 * straight on. Completion is reported only when the scale tween ends, first through scaleCompleted
 * and then through _OnComplete.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LargeBrickModifier : AbstractBrickModifier, ICameraContainerInjectable, IGameControllerInjectable, IInjectable, IUserInjectable
{
	//-------------------------------------------------------------------------
	public const float DEFAULT_SCALE = 2f;
	public const float SCALE_PER_STACKED_MODIFIER = 0.5f;
	private const float _SCALE_TIME = 0.3f;
	//-------------------------------------------------------------------------
	public event Action<LargeBrickModifier> scaleCompleted;
	//-------------------------------------------------------------------------
	private Tweener _tweener;
	private GameObject _cameraContainer;
	private AbstractGameController _gameController;
	private IUser _user;
	//-------------------------------------------------------------------------
	public LargeBrickModifier() : base(null)
	{
	}
	//-------------------------------------------------------------------------
	public override void Cleanup()
	{
		// Killing an unfinished tween skips its OnComplete, so a modifier cleaned up mid-scale
		// never raises scaleCompleted or _OnComplete.
		if (_tweener != null && _tweener.IsActive())
		{
			_tweener.Kill();
		}
		_tweener = null;

		base.Cleanup();
	}
	//-------------------------------------------------------------------------
	public override void Apply()
	{
		new AudioEffect("SFX_LARGE_BRICK", 1f, 0f, 1f, false, false, false, true).Start();

		// Make sure we have the right scale anticipating for any LargeBrickModifier's that are queued to apply
		List<LargeBrickModifier> modifiers = _brick.GetModifiers<LargeBrickModifier>();
		// Counts every LargeBrickModifier the brick reports, including queued ones. If two are
		// found, the target is 2 + 2 * 0.5 = 3.
		float scale = DEFAULT_SCALE + (modifiers.Count * SCALE_PER_STACKED_MODIFIER);

		// Scale it up!
		_tweener = DOTween.To(_UpdateBrickScale, _brick.scale, scale, _SCALE_TIME)
			.OnComplete(_HandleScaleComplete)
			.OnKill(() =>
			{
				// DOTween kills a tween by default once it completes, so this also clears the
				// field after a normal finish.
				_tweener = null;
			});

		// Shake
		BrickCameraShakeEffect brickCameraShakeEffect = new BrickCameraShakeEffect();
		brickCameraShakeEffect.SetBrick(_brick);
		brickCameraShakeEffect.SetCameraContainer(_cameraContainer);
		_gameController.AddEffect(brickCameraShakeEffect);

		LargeBrickControllerRumbleEffect controllerRumbleEffect = new LargeBrickControllerRumbleEffect(255);
		controllerRumbleEffect.SetBrick(_brick);
		controllerRumbleEffect.SetUser(_user);
		_gameController.AddEffect(controllerRumbleEffect);

		CurrentBrickAudioEffect currentBrickAudioEffect = new CurrentBrickAudioEffect(
			"SFX_RUMBLE", 
			1f,
			0f,
			1f,
			false,
			false);
		currentBrickAudioEffect.SetBrick(_brick);
		_gameController.AddEffect(currentBrickAudioEffect);
	}
	//-------------------------------------------------------------------------
	public override AbstractBrickModifier Clone()
	{
		return new LargeBrickModifier();
	}
	//-------------------------------------------------------------------------
	public void SetCameraContainer(GameObject cameraContainer)
	{
		_cameraContainer = cameraContainer;
	}
	//-------------------------------------------------------------------------
	public void SetGameController(AbstractGameController gameController)
	{
		_gameController = gameController;
	}
	//-------------------------------------------------------------------------
	public void SetUser(IUser user)
	{
		_user = user;
	}
	//-------------------------------------------------------------------------
	private void _UpdateBrickScale(float scale)
	{
		_brick.scale = scale;
	}
	//-------------------------------------------------------------------------
	private void _HandleScaleComplete()
	{
		if (scaleCompleted != null)
		{
			// Listeners hear about the finished scale before the modifier reports completion to
			// its base.
			scaleCompleted(this);
		}
		
		_OnComplete();
	}
}
