/*
 * Turns the brick 90 degrees in repeating steps until it is stopped. Apply only completes when
 * rotation is already disallowed; otherwise it locks player rotation and starts the first step
 * without sound. Each step tweens zRotation back 15 degrees in 0.2 s and then forward 105 degrees
 * in 0.45 s, for example 0 to -15 to 90. It then waits one second on a timer that advances only
 * while active and not paused.
 */
using DG.Tweening;

public class AutoRotateBrickModifier : AbstractBrickRotationModifier {
	private const float							_TIME					= 1f;
	private const float							_FEED_FORWARD_TIME		= 0.2f;
	private const float							_ROTATION_TIME			= 0.45f;

	private	Tweener								_tweener;
	private Timer								_timer;
	private float								_prevRotation;
	private RandomAudioEffect					_audioEffect;
	private bool								_active					= true;

	public override void Cleanup() {
		base.Cleanup();

		_CleanupTweener();
		_CleanupTimer();
	}

	protected void _CleanupTimer() {
		if(_timer != null) {
			_timer.complete -= _HandleTimerComplete;
			_timer = null;
		}
	}

	private void _CleanupTweener() {
		if(_tweener != null && _tweener.IsActive()) {
			_tweener.Kill(false);
		}
		_tweener = null;
	}

	public override void Apply() {
		if(_brickControl.allowRotate == false) {
			_OnComplete();
			return;
		}

		base.Apply();

		_Rotate(false);
		_OnComplete();
	}

	public override void Update() {
		if(_active && _timer != null && !_brickControl.paused) {
			_timer.Update();
		}

		base.Update();
	}

	public override AbstractBrickModifier Clone() {
		return new AutoRotateBrickModifier();
	}

	private void _Rotate(bool playAudio = true) {
		_CleanupTimer();
		float rotation = _brick.zRotation - 15;
		_prevRotation = _brick.zRotation;

		if(playAudio) {
			_audioEffect = new RandomAudioEffect(new string[] {"SFX_AUTO_ROTATE_1", "SFX_AUTO_ROTATE_2", "SFX_AUTO_ROTATE_3"}, 1, _SHAKE_TIME, 0.95f, 1.05f);
			_audioEffect.Start();
		}

		_CleanupTweener();
		_tweener = DOTween.To(_UpdateBrickRotation, _brick.zRotation, rotation, _FEED_FORWARD_TIME).SetEase(Ease.InOutElastic).OnComplete(_HandleFeedForwardComplete);
	}

	/// <summary>
	/// Kills the tween and timer and clears _active, so no further step starts.
	/// </summary>
	protected override void _Stop(Brick brick) {
		_CleanupTweener();
		_active = false;
		_CleanupTimer();

		if(_audioEffect != null) {
			_audioEffect.Stop();
			_audioEffect.Cleanup();
		}
		
		base._Stop(brick);
	}

	/// <summary>
	/// Applies the change through the movement controller so that rotation triggers can block it,
	/// then reads back the real angle, so a blocked part is requested again by the next tween
	/// value.
	/// </summary>
	private void _UpdateBrickRotation(float rotation) {
		float diff = rotation - _prevRotation;
		_brick.brickMovementController.Rotate(diff);

		_prevRotation = _brick.zRotation;
	}

	protected override void _ShakeAdded() {
		new RandomAudioEffect(new string[] {"SFX_AUTO_ROTATE_1", "SFX_AUTO_ROTATE_2", "SFX_AUTO_ROTATE_3"}, 1, 0, 0.95f, 1.05f).Start();
	}

	private void _HandleTimerComplete(Timer timer) {
		_CleanupTimer();
		_Rotate();
	}

	private void _HandleFeedForwardComplete() {
		float rotation = _brick.zRotation + 15 + 90;

		_CleanupTweener();
		_tweener = DOTween.To(_UpdateBrickRotation, _brick.zRotation, rotation, _ROTATION_TIME).SetEase(Ease.InOutElastic).OnComplete(_HandleRotateComplete);
	}

	private void _HandleRotateComplete() {
		_CleanupTimer();
		_timer = new Timer(_TIME, false);
		_timer.complete += _HandleTimerComplete;
	}
}
