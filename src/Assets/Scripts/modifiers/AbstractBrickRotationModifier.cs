/// <summary>
/// Base for modifiers that take over a brick's rotation: Apply turns off allowRotate and listens
/// both for blocked rotate attempts and for the brick becoming physical. A blocked attempt applies
/// a ShakeModifier once and starts a 0.3 second timer, advanced in Update, and the timer's
/// completion removes the shake. Becoming physical stops everything through _Stop. SetBrickControl
/// and SetBrick must both run before Apply.
/// </summary>
public abstract class AbstractBrickRotationModifier : AbstractBrickModifier, IBrickControlInjectable {

	protected const float				_SHAKE_TIME									= 0.3f;

	protected bool						_shaking;
	protected ShakeModifier				_shakeModifier;
	protected Timer						_shakeTimer;
	protected BrickControl				_brickControl;

	public override void Cleanup() {
		if(_brick != null) {
			_brick.makePhysical -= _HandleMadePhysical;
		}

		if(_brickControl != null) {
			_brickControl.rotateBlocked -= _HandleBrickRotateBlocked;
		}

		// On cleanup the shake modifier is dropped without being removed from the brick.
		_StopShake(false);

		_CleanupShakeTimer();
	}

	protected void _CleanupShakeTimer() {
		if(_shakeTimer != null) {
			_shakeTimer.complete -= _HanldeShakeTimerComplete;
			_shakeTimer = null;
		}
	}
	
	public override void Apply() {
		_brickControl.allowRotate = false;
		_brickControl.rotateBlocked += _HandleBrickRotateBlocked;
		_brick.makePhysical += _HandleMadePhysical;
	}

	public override void Update() {
		if(_shakeTimer != null) {
			_shakeTimer.Update();
		}

		base.Update();
	}

	private void _StartShake() {
		_shaking = true;
		// A block that arrives while the brick is already shaking does not restart the timer.
		if(_shakeModifier == null) {
			_shakeModifier = new ShakeModifier();
			_brick.ApplyModifier(_shakeModifier);

			_CleanupShakeTimer();
			_shakeTimer = new Timer(_SHAKE_TIME, false);
			_shakeTimer.complete += _HanldeShakeTimerComplete;
			_ShakeAdded();
		}
	}

	private void _StopShake(bool removeModifier = true) {
		_shaking = false;
		if(_shakeModifier != null) {
			if(removeModifier) {
				_brick.RemoveModifier(_shakeModifier);
			}
			_shakeModifier = null;
		}
		_CleanupShakeTimer();
	}

	protected virtual void _Stop(Brick brick) {
		_StopShake(true);
		_brickControl.rotateBlocked -= _HandleBrickRotateBlocked;
		_CleanupShakeTimer();
	}

	protected virtual void _ShakeAdded() {
		
	}
	
	private void _HandleMadePhysical(Brick brick) {
		_Stop(brick);
		_shaking = false;
	}

	private void _HandleBrickRotateBlocked() {
		_StartShake();
	}
	
	private void _HanldeShakeTimerComplete(Timer timer) {
		timer.complete -= _HanldeShakeTimerComplete;
		_StopShake(true);
	}

	public void SetBrickControl(BrickControl brickControl) {
		_brickControl = brickControl;
	}
}
