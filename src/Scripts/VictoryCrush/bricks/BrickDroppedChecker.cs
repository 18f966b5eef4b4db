/*
 * Listens to the spawn, place, lose and splash events of LocalGamePlayController and decides
 * whether a brick that fell should be replaced by a fresh one. A replacement is shown with a
 * respawn trail. Placed bricks are tracked for 2.5 s so a fall right after placement can be
 * recognised. Losses are respawned immediately, while splashes are deferred to Update, and a brick
 * lost while it is the current one waits for the next spawn. Replacements of physical bricks are
 * capped at three until a non-replacement brick is placed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BrickDroppedChecker : IBrickContainerInjectable, IBrickControlInjectable, IInjectable, ILocalGameInjectable, ICleanup, IUpdatable {
	/// <summary>
	/// Pairs a placed brick with the time it was placed, for the timeout check in Update.
	/// </summary>
	private struct BrickPlacedStruct {
		public Brick brick;
		public float timePlaced;
		public BrickPlacedStruct(Brick brickIn, float timePlacedIn) {
			brick = brickIn;
			timePlaced = timePlacedIn;
		}
	};

	private const float _BRICK_PLACED_TIMEOUT = 2.5f;
	/// <summary>
	/// Counts replacements of physical bricks; _HandlePlaceBrick resets it only when the placed
	/// brick was not itself a replacement.
	/// </summary>
	private const int _MAX_RESPAWNS_PER_BRICK = 3;

	private Dictionary<Brick, BrickPlacedStruct> _bricksPlaced = new Dictionary<Brick, BrickPlacedStruct>();
	private List<Brick> _bricksPlacedToRemove = new List<Brick>();
	private LocalGamePlayController _localGamePlayController;
	private Brick _lastSpawnedBrick;
	private Brick _prevSpawnedBrick;
	/// <summary>
	/// Brick waiting for a deferred respawn in Update.
	/// </summary>
	private Brick _purposefullyDroppedBrick;
	private bool _needToRespawnBrick = false;
	private Vector3 _brickLostPosition;
	private GameObject _brickContainer;
	private RespawnTrailController _trailController;
	private BrickControl _brickControl;
	private int _respawnCount;
	/// <summary>
	/// True only during the ReplaceCurrentBrick call, so a spawn event raised inside it marks
	/// _brickReplaced.
	/// </summary>
	private bool _brickWillBeReplaced;
	private bool _brickReplaced;

	public BrickDroppedChecker() {}

	public void Cleanup() {
		if(_localGamePlayController != null) {
			_localGamePlayController.spawnBrick -= _HandleSpawnBrick;
			_localGamePlayController.placeBrick -= _HandlePlaceBrick;
			_localGamePlayController.loseBrick -= _HandleLoseBrick;
			_localGamePlayController.brickSplash -= _HandleBrickSplash;
		}
	}

	public void SetLocalGamePlayController(LocalGamePlayController localGamePlayController) {
		// Subscribes only once; later calls with another controller are ignored.
		if(_localGamePlayController == null) {
			_localGamePlayController = localGamePlayController;
			_localGamePlayController.spawnBrick += _HandleSpawnBrick;
			_localGamePlayController.placeBrick += _HandlePlaceBrick;
			_localGamePlayController.loseBrick += _HandleLoseBrick;
			_localGamePlayController.brickSplash += _HandleBrickSplash;
		}
	}

	public void Update() {
		// The flag and pending brick are cleared before the pause check, so a respawn due while
		// paused is dropped rather than retried.
		if(_needToRespawnBrick) {
			_needToRespawnBrick = false;
			Brick brick = _purposefullyDroppedBrick;
			_purposefullyDroppedBrick = null;
			if(_brickControl == null || !_brickControl.paused) {
				_RespawnBrick(brick);
			}
		}
		foreach(var item in _bricksPlaced) {
			// Example: a brick placed at time 10.0 stops being tracked once Time.time passes 12.5.
			if(item.Value.timePlaced + _BRICK_PLACED_TIMEOUT < Time.time) {
				_bricksPlacedToRemove.Add(item.Value.brick);
			}
		}
		// Removal is done after the loop because the dictionary cannot change during its foreach.
		while(_bricksPlacedToRemove.Count > 0) {
			_bricksPlaced.Remove(_bricksPlacedToRemove[0]);
			_bricksPlacedToRemove.RemoveAt(0);
		}
		if(_trailController != null) {
			_trailController.Update();
		}
	}

	public void SetBrickContainer(GameObject brickContainer) {
		_brickContainer = brickContainer;
	}

	public void SetBrickControl(BrickControl brickControl) {
		_brickControl = brickControl;
	}

	private bool _CheckDroppedOnPurpose(Brick brick) {
		// A drop counts only for the brick spawned before the current one, placed within the
		// timeout and never stable.
		if(_bricksPlaced.ContainsKey(brick) && _prevSpawnedBrick != null && _prevSpawnedBrick == brick && !brick.hasBeenStable) {
			return true;
		}
		return false;
	}

	private void _RespawnBrick(Brick brick) {
		// A brick with modifiers is replaced if any modifier's exact type is in the list in
		// _IgnoreBrickModifier. The mystery-brick check applies only to bricks with no modifiers.
		if(brick.HasModifier<AbstractBrickModifier>()) {
			List<AbstractBrickModifier> modifiers = brick.GetModifiers<AbstractBrickModifier>();
			foreach(AbstractBrickModifier modifier in modifiers) {
				if(!_IgnoreBrickModifier(modifier)) {
					_ReplaceCurrentBrick(brick, _brickLostPosition, _brickContainer);
					break;
				}
			}
		} else {
			for(int i = 0; i < BrickHelper.MYSTERY_BRICKS.Length; i++) {
				if(brick.resourceId == BrickHelper.MYSTERY_BRICKS[i]) {
					_ReplaceCurrentBrick(brick, _brickLostPosition, _brickContainer);
					break;
				}
			}
		}
	}

	private void _ReplaceCurrentBrick(Brick brick, Vector3 brickLostPosition, GameObject brickParent) {
		// Only physical bricks count toward the cap. Example: the fourth physical loss makes the
		// count 4, which exceeds 3, so no replacement is made.
		if(brick.physical) {
			_respawnCount++;
		}

		if(_respawnCount <= _MAX_RESPAWNS_PER_BRICK) {
			_brickWillBeReplaced = true;
			Brick newBrick = _localGamePlayController.ReplaceCurrentBrick(brick);
			_brickWillBeReplaced = false;

			if(_trailController != null) {
				_trailController.Cleanup();
			}
			// The previous trail is cleaned up first, so at most one trail exists.
			_trailController = new RespawnTrailController(newBrick, brickLostPosition, brickParent);
		}
	}

	private bool _IgnoreBrickModifier(AbstractBrickModifier brickModifier) {
		Type[] ignoreBrickModifierTypes = new Type[] {
			typeof(AutoRotateBrickModifier),
			typeof(FastBrickModifier),
			typeof(IceBrickModifier),
			typeof(LargeBrickModifier),
			typeof(NoRotateBrickModifier),
			typeof(SlowBrickModifier)
		};
		bool ignore = false;
		for(int i = 0; i < ignoreBrickModifierTypes.Length; i++) {
			// Exact type match, so subclasses of the listed modifiers do not match.
			if(brickModifier.GetType() == ignoreBrickModifierTypes[i]) {
				ignore = true;
				break;
			}
		}
		// Returns true when the type is not in the list.
		return !ignore;
	}

	private void _CheckLostBrick(Brick brick, bool instantRespawn) {
		// Stored before any decision because both immediate and deferred respawns use it for the
		// trail.
		_brickLostPosition = brick.localPosition;

		if(_brickControl == null || !_brickControl.paused) {
			// Losing the current brick only records it. The next spawn sets _needToRespawnBrick,
			// so the respawn happens in Update after that spawn.
			if(_lastSpawnedBrick == brick) {
				_purposefullyDroppedBrick = brick;
			} else if(_CheckDroppedOnPurpose(brick)) {
				// A loss respawns at once; a splash defers the respawn to the next Update.
				if(instantRespawn) {
					_RespawnBrick(brick);
				} else {
					_purposefullyDroppedBrick = brick;
					_needToRespawnBrick = true;
				}
			}
		}
		if(_bricksPlaced.ContainsKey(brick)) {
			_bricksPlaced.Remove(brick);
		}
	}

	private void _HandleSpawnBrick(Brick brick) {
		if(_brickWillBeReplaced) {
			_brickReplaced = true;
		} else {
			_brickReplaced = false;
		}
		// Shifts the spawn history so _CheckDroppedOnPurpose can match the brick spawned before
		// the current one.
		_prevSpawnedBrick = _lastSpawnedBrick;
		_lastSpawnedBrick = brick;
		if(_purposefullyDroppedBrick != null) {
			_needToRespawnBrick = true;
		}
	}

	private void _HandlePlaceBrick(Brick brick) {
		if(!_brickReplaced) {
			_respawnCount = 0;
		}
		// Dictionary.Add throws if the same brick is still tracked, so a brick must not be placed
		// twice within the timeout without being lost in between.
		_bricksPlaced.Add(brick, new BrickPlacedStruct(brick, Time.time));
	}

	private void _HandleLoseBrick(Brick brick) {
		_CheckLostBrick(brick, true);
	}

	private void _HandleBrickSplash(Brick brick) {
		_CheckLostBrick(brick, false);
	}
}
