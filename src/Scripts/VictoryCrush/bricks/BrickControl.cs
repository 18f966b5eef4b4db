/*
 * Turns input values into motion of the current brick. A press steps it horizontally at once and
 * holding repeats on a timer. Nudges move a larger step. Rotation fires only when the input's sign
 * changes. The drop speed accelerates, decelerates and is clamped every frame. Update must be
 * called each frame to drive the repeats and the fall. A pause counter gates every action, and
 * events report each move so other code can react. SetBrick resets the per-brick limits and the
 * drop speed.
 */
using System;
using UnityEngine;

public class BrickControl : IUpdatable {
	private const float _BRICK_MOVE_DELAY_INITIAL = 0.2f;
	private const float _BRICK_MOVE_DELAY_CONSECUTIVE = 0.05f;

	public float brickRotationDegrees = 90f;
	public float brickMoveStep = 0.5f;
	public float brickNudgeStep = 1f;
	public float brickDropSpeedAcceleration = 60;
	public float brickDropSpeedDeceleration = 100f;
	/// <summary>
	/// These three are per-brick limits restored by _ResetBrickSettings. A value of -1 means no
	/// cap, and minBrickSpeed 0 means no floor.
	/// </summary>
	public float minBrickSpeed;
	public float maxBrickSpeed;
	public float maxBrickDropSpeed;
	public bool allowRotate = true;

	private const float _MAX_BRICK_DROP_SPEED = 60f;
	private float _brickHorizontalMoveLimit;

	private Brick _brick;
	private float _moveHorizontalFactor;
	private float _moveDownFactor;
	private float _brickDropSpeed;
	private float _lastMovementTime;
	/// <summary>
	/// Steps taken in the current held direction. 0 means the next MoveHorizontal call steps
	/// immediately; 1 means the longer initial repeat delay applies.
	/// </summary>
	private int _movementSteps;
	private float _lastRotateValue;
	/// <summary>
	/// Pause and Resume are counted, so nested pairs keep the brick paused until the outermost
	/// Resume.
	/// </summary>
	private int _paused;
	private float _nudgeTime;
	private bool _nudgeSnapAllowed;
	private const float _NUDGE_COOLDOWN = 0f;
	private const float _NUDGE_SNAP_THRESHOLD = 0.5f;
	private DataModelFloat _dropSpeedModel;

	public event Action movedUp;
	public event Action<Brick> nudge;
	public event Action<float> movedHorizontal;
	public event Action<Brick, float> rotated;
	public event Action rotateBlocked;
	public event Action<float> moveDown;

	public bool paused { get { return _paused > 0; } }

	public float currentBrickDropSpeed { get { return _brickDropSpeed; } }

	public float brickHorizontalMoveLimit { get { return _brickHorizontalMoveLimit; } }

	public BrickControl(DataModelFloat dropSpeedModel, float brickHorizontalMoveLimitIn = 7, bool nudegSnapAllowedIn = false) {
		_dropSpeedModel = dropSpeedModel;
		_brickHorizontalMoveLimit = brickHorizontalMoveLimitIn;
		_nudgeSnapAllowed = nudegSnapAllowedIn;
	}

	public void SetBrick(Brick brick) {
		_brick = brick;
		_Reset();
		_ResetBrickSettings();
	}

	public void MoveHorizontal(float value) {
		if(value != 0) {
			// Reversing direction while held resets the step count, so the reversed press steps
			// immediately rather than waiting for the repeat timer.
			if(value > 0 && _moveHorizontalFactor < 0 || value < 0 && _moveHorizontalFactor > 0) {
				_movementSteps = 0;
			}
			// Only the first press steps here; holding repeats through _UpdateHorizontalMovement.
			// The -1 makes _Move stamp Time.time.
			if(_movementSteps == 0) {
				_Move(value, -1);
			}
		} else {
			_movementSteps = 0;
		}
		// The magnitude is kept because it also shortens the repeat delay in
		// _UpdateHorizontalMovement.
		_moveHorizontalFactor = value;
	}

	public void NudgeHorizontal(float value) {
		if(_paused != 0) {
			return;
		}

		if(_nudgeTime < 0) {
			return;
		}

		_nudgeTime = _NUDGE_COOLDOWN;

		float step = brickNudgeStep;

		if(value < 0) {
			step *= -1;
		}

		if(_brick != null && _brick.brickMovementController != null) {
			float nextXPosition = _brick.x + step;
			// Bounds are strict. With limit 7, x 6.5 and step 1, the target 7.5 is rejected and
			// nothing happens, including no events.
			if(nextXPosition > -_brickHorizontalMoveLimit && nextXPosition < _brickHorizontalMoveLimit) {
				if(_nudgeSnapAllowed) {
					// Floor never exceeds y, so the snap only moves down. At y 3.3 the brick drops
					// 0.3 before the nudge; at y 3.7 the distance 0.7 exceeds 0.5 and there is no
					// snap.
					float snapY = Mathf.Floor(_brick.y);
					float distY = snapY - _brick.y;
					if(Mathf.Abs(distY) <= _NUDGE_SNAP_THRESHOLD) {
						_brick.brickMovementController.Move(new Vector3(0, distY, 0), "KICKBACK_NONE");
					}
				}

				_brick.brickMovementController.Move(new Vector3(step, 0, 0), "KICKBACK_NUDGE");

				if(step > 0) {
					_brick.ApplyModifier(new BrickNudgeRightModifier());
				} else {
					_brick.ApplyModifier(new BrickNudgeLeftModifier());
				}

				_OnNudged(_brick);
				_OnMovedHorizontal(step);
			}
		}
	}

	public void MoveUp(float yPosition, float time = -1) {
		if(_brick != null) {
			_brick.MoveUp(yPosition, _handleBrickMovedUp, time);
		}
	}

	public void MoveDown(float value) {
		_moveDownFactor = value;

		_OnMoveDown(value);
	}

	public void Rotate(float value) {
		// Edge-triggered: holding the same sign never repeats the rotation, and Rotate(0) re-arms
		// it. Switching directly from +1 to -1 rotates immediately.
		if(value < 0 && _lastRotateValue >= 0 || value > 0 && _lastRotateValue <= 0) {
			_lastRotateValue = value;
			_Rotate(value);
		} else if(value == 0) {
			_lastRotateValue = value;
		}
	}

	public void Update() {
		if(_paused != 0) {
			return;
		}

		_nudgeTime += Time.deltaTime;

		if(_brick != null && _brick.brickMovementController != null) {
			_UpdateHorizontalMovement();
			_UpdateDownMovement();
		}
	}

	public void Pause() {
		_paused++;
		if(_brick != null) {
			_brick.paused = true;
		}
	}

	public void Resume(bool resetMovement = false) {
		// When the count reaches zero, the step count and drop speed are reset. Stamping
		// _lastMovementTime keeps a held direction from repeating the instant play resumes.
		// Forcing 0 absorbs extra Resume calls.
		_paused--;
		if(_paused <= 0) {
			if(_brick != null) {
				_brick.paused = false;
			}
			_Reset();
			if(resetMovement) {
				_moveDownFactor = 0;
				_moveHorizontalFactor = 0;
			}
			_lastMovementTime = Time.time;
			_paused = 0;
		}
	}

	public void SetBrickHorizontalMoveLimit(float brickHorizontalMoveLimit) {
		_brickHorizontalMoveLimit = brickHorizontalMoveLimit;
	}

	private void _Reset() {
		_movementSteps = 0;
		// The drop speed restarts from the base speed model.
		_brickDropSpeed = _dropSpeedModel.value;
	}

	private void _ResetBrickSettings() {
		minBrickSpeed = 0;
		maxBrickSpeed = -1;
		maxBrickDropSpeed = -1;
		allowRotate = true;
	}

	private void _UpdateHorizontalMovement() {
		if(_moveHorizontalFactor != 0) {
			float now = Time.time;
			float moveTime;
			// The first repeat waits 0.2 s after the initial step. Later repeats wait 0.05 + 0.15
			// × (1 − |factor|): a factor of 1 gives 0.05 s and 0.5 gives 0.125 s. Passing moveTime
			// as the new last time keeps the cadence independent of frame timing.
			if(_movementSteps == 1) {
				moveTime = _lastMovementTime + _BRICK_MOVE_DELAY_INITIAL;
			} else {
				float diffMoveTime = 0.15f * (1 - Mathf.Abs(_moveHorizontalFactor));
				moveTime = _lastMovementTime + _BRICK_MOVE_DELAY_CONSECUTIVE + diffMoveTime;
			}
			if(now > moveTime) {
				_Move(_moveHorizontalFactor, moveTime);
			}
		}
	}

	private void _UpdateDownMovement() {
		// A positive drop input accelerates at 60 per second per second. Otherwise speed falls at
		// 100 per second per second but never below the model's base value.
		if(_moveDownFactor > 0) {
			_brickDropSpeed += brickDropSpeedAcceleration * Time.deltaTime;
		} else {
			_brickDropSpeed -= brickDropSpeedDeceleration * Time.deltaTime;
			if(_brickDropSpeed < _dropSpeedModel.value) {
				_brickDropSpeed = _dropSpeedModel.value;
			}
		}

		// The clamp order matters. The drop cap (60 when unset) comes first. maxBrickSpeed applies
		// only while not fast-dropping. The minBrickSpeed floor is applied last, so it wins over
		// both caps.
		float max = maxBrickDropSpeed == -1 ? _MAX_BRICK_DROP_SPEED : maxBrickDropSpeed;
		_brickDropSpeed = Mathf.Min(_brickDropSpeed, max);
		if(_moveDownFactor == 0 && maxBrickSpeed > 0) {
			_brickDropSpeed = Mathf.Min(_brickDropSpeed, maxBrickSpeed);
		}
		_brickDropSpeed = Mathf.Max(_brickDropSpeed, minBrickSpeed);

		if(_brick != null && _brick.brickMovementController != null) {
			_brick.brickMovementController.Move(new Vector3(0, -_brickDropSpeed) * Time.deltaTime, "KICKBACK_NONE");
		}
	}

	private void _Move(float value, float forcedLastMovementTime = -1) {
		if(_paused != 0) {
			return;
		}

		_movementSteps++;
		// The step is counted and the time stamped even when the bound check below blocks the
		// move, so blocked repeats keep the same cadence.
		_lastMovementTime = forcedLastMovementTime > 0 ? forcedLastMovementTime : Time.time;

		float step = brickMoveStep;

		if(value < 0) {
			step *= -1;
		}

		if(_brick != null) {
			float nextXPosition = _brick.x + step;
			if(_brick.brickMovementController != null
			&& nextXPosition > -_brickHorizontalMoveLimit && nextXPosition < _brickHorizontalMoveLimit) {
				// The sound plays only when the step is actually applied.
				new LocalAudioEffect("SFX_BRICK_MOVE", 0.15f, 0f, 1f, false, false, true).Start();

				_brick.brickMovementController.Move(new Vector3(step, 0, 0), "KICKBACK_DEFAULT");

				_OnMovedHorizontal(step);
			}
		}
	}

	private void _Rotate(float value) {
		float rotation = 0;

		if(_paused != 0) {
			return;
		}

		// A blocked rotation raises rotateBlocked instead of rotating, so listeners can give
		// feedback.
		if(!allowRotate) {
			_OnRotateBlocked();
			return;
		}

		rotation = brickRotationDegrees;

		if(value < 0) {
			rotation *= -1;
		}

		if(_brick != null && _brick.brickMovementController != null) {
			_brick.brickMovementController.Rotate(rotation);

			_OnRotated(rotation);
		}
	}

	private void _OnMovedHorizontal(float distance) {
		if(movedHorizontal != null) {
			movedHorizontal(distance);
		}
	}

	private void _OnMoveDown(float value) {
		if(moveDown != null) {
			moveDown(value);
		}
	}

	private void _OnRotateBlocked() {
		if(rotateBlocked != null) {
			rotateBlocked();
		}
	}

	private void _OnNudged(Brick brick) {
		if(nudge != null) {
			nudge(brick);
		}
	}

	private void _OnRotated(float rotation) {
		if(rotated != null) {
			rotated(_brick, rotation);
		}
	}

	private void _OnBrickMovedUp() {
		if(movedUp != null) {
			movedUp();
		}
	}

	/// <summary>
	/// Passed to Brick.MoveUp as the completion callback and relays it as the movedUp event.
	/// </summary>
	private void _handleBrickMovedUp() {
		_OnBrickMovedUp();
	}
}
