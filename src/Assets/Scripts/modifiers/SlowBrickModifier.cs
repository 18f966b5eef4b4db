using UnityEngine;

/// <summary>
/// A balloon is tied to the current brick: it floats down slowly, even when the player presses down, until it lands.
/// Then the balloon flies off.
/// </summary>
public class SlowBrickModifier : AbstractBrickModifier, IBrickControlInjectable {
	private const float						_SLOW_SPEED				= 1f;
	private const float						_SLOW_DROP_SPEED		= 3f;
	private const float						_BALLOON_HEIGHT			= 1.5f;

	private BrickControl					_brickControl;
	private GameObject						_balloon;
	private GameObject						_balloonString;

	public SlowBrickModifier() : base() {
	}

	public override void Cleanup() {
		if(_brick != null) {
			_brick.makePhysical -= _HandleMadePhysical;
		}

		_RemoveBalloon();
	}

	public override void Apply() {
		if(_brickControl != null) {
			_brickControl.minBrickSpeed = Mathf.Min(_brickControl.minBrickSpeed, _SLOW_SPEED);
			_brickControl.maxBrickSpeed = _SLOW_SPEED;
			_brickControl.maxBrickDropSpeed = _SLOW_DROP_SPEED;
		}

		if(_brick.hasGameObject) {
			_balloonString = _brick.AddChild(new BrickChildStruct("BALLOON_STRING", false, false));
			_balloon = _brick.AddChild(new BrickChildStruct("BALLOON", false, false));
			_UpdateBalloonPosition();
		}

		_brick.makePhysical += _HandleMadePhysical;

		_OnComplete();
	}

	public override void Update() {
		_UpdateBalloonPosition();
	}

	public override AbstractBrickModifier Clone() {
		return new SlowBrickModifier();
	}

	public void SetBrickControl(BrickControl brickControl) {
		_brickControl = brickControl;
	}

	private void _UpdateBalloonPosition() {
		if(_brick == null || !_brick.hasGameObject) {
			return;
		}

		// The balloon hangs straight up above the brick, whichever way the brick is turned
		Vector3 top = _brick.globalPosition + new Vector3(0f, _brick.height / 2f, 0f);

		if(_balloonString != null) {
			_balloonString.transform.position = top;
			_balloonString.transform.rotation = Quaternion.identity;
		}

		if(_balloon != null) {
			_balloon.transform.position = top + new Vector3(0f, _BALLOON_HEIGHT, 0f);
			_balloon.transform.rotation = Quaternion.identity;
		}
	}

	private void _RemoveBalloon() {
		if(_brick != null) {
			if(_balloon != null) {
				_brick.RemoveChild("BALLOON");
			}

			if(_balloonString != null) {
				_brick.RemoveChild("BALLOON_STRING");
			}
		}

		_balloon = null;
		_balloonString = null;
	}

	private void _HandleMadePhysical(Brick brick) {
		_brick.makePhysical -= _HandleMadePhysical;

		if(_balloon != null) {
			_brick.ShowEffect("BRICK_SPAWN_POOF", true);
		}

		_RemoveBalloon();
	}
}
