/*
 * Moves and rotates a brick while stopping it short of other colliders, using a pooled set of
 * trigger volumes to test rotations. Move casts rays from each of the brick's colliders, shortens
 * the step to the nearest hit and may push both bodies apart. Rotate checks the trigger set for
 * the turn direction, then either rotates fully or snaps to the last clear trigger angle.
 * Colliders must be assigned before SeperateTriggers, which fetches the trigger holder and moves
 * it and the brick's colliders onto a rotation layer. Cleanup returns the holder and restores the
 * layers, and a hit flagged by Move or Rotate is reported to the collision handler in the next
 * FixedUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BrickMovementController : WBMonoBehaviour {
	public const string RIGHT_TRIGGER_CONTAINER_NAME						= "TriggersRotateRight";
	public const string LEFT_TRIGGER_CONTAINER_NAME							= "TriggersRotateLeft";

	public const string KICKBACK_DEFAULT 									= "KICKBACK_DEFAULT";
	public const string KICKBACK_NUDGE										= "KICKBACK_NUDGE";
	public const string KICKBACK_NONE										= "KICKBACK_NONE";


	public event System.Action							brickRotated;

	/// <summary>
	/// Move applies a kickback only when at least this much of the requested move is blocked;
	/// smaller shortfalls count as just touching.
	/// </summary>
	private const float _KICKBACK_THRESHOLD									= 0.25f;
	/// <summary>
	/// Impulse sizes: this brick is pushed opposite its move direction by the plain value, and the
	/// hit body is pushed along it by the _OTHER value.
	/// </summary>
	private const float _KICKBACK_NUDGE										= 4.5f;
	private const float _KICKBACK_NUDGE_OTHER								= 4.5f;

	private const float _KICKBACK_DEFAULT									= 0.6f;
	private const float _KICKBACK_DEFAULT_OTHER								= 1.2f;

	/// <summary>
	/// Both trigger arrays come from containers under the pooled trigger holder; left triggers are
	/// used for positive rotation and right ones for negative.
	/// </summary>
	[HideInInspector]
	public CombinedTrigger[]					leftTriggers;
	[HideInInspector]
	public CombinedTrigger[]					rightTriggers;

	/// <summary>
	/// Rightward ray origins start this far above the bottom edge, all rows stop this far below the
	/// top edge, and rays are spaced _RAYCAST_STEP apart.
	/// </summary>
	private const float							_HORIZONTAL_RAYCAST_MARGIN	= 0.25f;
	private const float							_RAYCAST_STEP				= 0.1f;

	[HideInInspector]
	public GameObject							_rightTriggerContainer;
	[HideInInspector]
	public GameObject							_leftTriggerContainer;

	public Brick 								brick;
	/// <summary>
	/// The box colliders are smaller by twice this value on each axis; Move adds it, times
	/// brick.scale, to the ray length and subtracts it from the hit distance.
	/// </summary>
	private float 								_currentColliderSizeShrinkAmount;

	/// <summary>
	/// Pooled trigger object from BrickHelper for this brick's resourceId; it is null before
	/// SeperateTriggers, when no holder exists, and after it is returned.
	/// </summary>
	private GameObject							_triggerHolder;

	private List<Collider2D>					_colliderList;

	[HideInInspector]
	public CollisionHandler						brickCollisionHandler {
		private get;
		set;
	}
	[HideInInspector]
	public Collider2D[]							colliders {
		set {
			_SetColliders(value);
		}
	}

	/// <summary>
	/// Set when Move or Rotate is blocked; FixedUpdate reports it once and clears it, so several
	/// hits before a physics step give one report.
	/// </summary>
	private bool								_collided;

	public void Init() {

	}

	public void SeperateTriggers() {
		// The triggers exclude these colliders, and the colliders are moved to the rotation layer,
		// so the list has to exist first.
		if(_colliderList == null) {
			throw new Exception("_colliderList can not be null, set colliders before calling SeperateTriggers");
		}

		_triggerHolder = BrickHelper.GetTriggers(this.brick.resourceId);
		if(_triggerHolder == null) {
			return;
		}

		// The holder sits beside the brick under its parent rather than inside it, so
		// _UpdateTriggers copies the brick's position, rotation and scale to it instead of having
		// them inherited.
		_triggerHolder.transform.parent = gameObject.transform.parent.transform;

		_rightTriggerContainer = WBTools.FindChildByName(_triggerHolder, RIGHT_TRIGGER_CONTAINER_NAME);
		if(_rightTriggerContainer != null) {
			rightTriggers = _rightTriggerContainer.GetComponentsInChildren<CombinedTrigger>();
		}

		_leftTriggerContainer = WBTools.FindChildByName(_triggerHolder, LEFT_TRIGGER_CONTAINER_NAME);
		if(_leftTriggerContainer != null) {
			leftTriggers = _leftTriggerContainer.GetComponentsInChildren<CombinedTrigger>();
		}

		foreach(CombinedTrigger rightTriggerContainer in rightTriggers) {
			rightTriggerContainer.Reset();
			rightTriggerContainer.excludedColliders = this._colliderList;
		}
		foreach(CombinedTrigger leftTriggerContainer in leftTriggers) {

			leftTriggerContainer.Reset();
			leftTriggerContainer.excludedColliders = this._colliderList;
		}

		// The rotation layer is the brick's layer name plus RotationColliders, so a brick on layer
		// X uses XRotationColliders; Cleanup moves the colliders back to the brick's own layer.
		string layerName = LayerMask.LayerToName(gameObject.layer);
		int rotationLayer = LayerMask.NameToLayer(layerName + "RotationColliders");
		WBTools.SetTagAndLayerRecursively(_triggerHolder, "rotateTriggers", rotationLayer, WBTools.LayerType.ANY);
		foreach(Collider2D collider in _colliderList) {
			WBTools.SetLayerRecursively(collider.gameObject, rotationLayer, WBTools.LayerType.ANY);
		}

		_UpdateTriggers();
	}

	/// <summary>
	/// Returns only the trigger holder and leaves collider layers alone; the field is nulled, so a
	/// later Cleanup does not return it a second time.
	/// </summary>
	public void PreCleanup() {
		_CleanupTriggerHolder();
	}

	public override void Cleanup() {
		_CleanupTriggerHolder();

		if (_colliderList != null && gameObject != null) {
			foreach (Collider2D collider in _colliderList) {
				WBTools.SetLayerRecursively(collider.gameObject, gameObject.layer, WBTools.LayerType.ANY);
			}
		}
	}
	
	private void _CleanupTriggerHolder() {
		if(_triggerHolder != null) {
			BrickHelper.ReturnTriggers(_triggerHolder, this.brick.resourceId);
			_triggerHolder = null;
		}
	}
	
	public virtual void Update() {
		_UpdateTriggers();
	}

	public void FixedUpdate() {
		if(_collided) {
			// brickCollisionHandler must be set before a blocked move or rotation gets here; it
			// receives null because there is no real contact object.
			brickCollisionHandler.OnCollisionEnter2D(null);
			_collided = false;
		}
	}

	/// <summary>
	/// Moves the brick by diff, shortened so that its colliders stop just short of the nearest
	/// other collider along the way.
	/// </summary>
	public virtual void Move(Vector3 diff, string kickBackMode = KICKBACK_DEFAULT) {
		Vector3 originalDiff = diff;

		List<RaycastHit2D> closestCollidedRaycasts = new List<RaycastHit2D>();
		foreach(Collider2D collider in _colliderList) {
			// Rays reach past the step by the scaled shrink amount because the shrunk bounds sit
			// that far inside the brick's edge; hits on the brick's own colliders are dropped.
			List<RaycastHit2D> ray2ds = _CheckColliderCollision(collider, diff.normalized, diff.magnitude + _currentColliderSizeShrinkAmount * this.brick.scale);
			foreach(RaycastHit2D ray in ray2ds) {
				if(!_colliderList.Contains(ray.collider)) {
					closestCollidedRaycasts.Add(ray);
				}
			}
		}

		if(closestCollidedRaycasts.Count > 0) {
			RaycastHit2D closestRaycast = closestCollidedRaycasts[0];
			foreach(RaycastHit2D ray in closestCollidedRaycasts) {
				if(ray.distance < closestRaycast.distance) {
					closestRaycast = ray;
				}
			}
			
			// Example: diff (2,0,0), shrink 0.1 and scale 1 give rays 2.1 long; a nearest hit at
			// 1.0 cuts the step to 0.9 and leaves 1.1 blocked, which is enough for a kickback.
			diff = diff.normalized * (closestRaycast.distance - _currentColliderSizeShrinkAmount * this.brick.scale);
			Vector3 diffLeft = originalDiff - diff;

			if(closestRaycast.collider != null) {
				// A hit brick gets OnFakeCollisionEnter2D, with no receiver required, so that it
				// can react to the contact.
				TowerPart towerPart = TowerPartColliderManager.GetTowerPart(closestRaycast.collider);
				if(towerPart is Brick) {
					(towerPart as Brick).SendMessage("OnFakeCollisionEnter2D", SendMessageOptions.DontRequireReceiver);
				}				
			}

			// KICKBACK_NONE flags any hit and applies no force; the other modes flag a hit only
			// past the threshold, and an unknown mode string flags it without any force.
			if(kickBackMode == KICKBACK_NONE) {
				_collided = true;
			} else {
				if(diffLeft.magnitude >= _KICKBACK_THRESHOLD) { //only kick back if we are not touching
					// Forces use only the x part of the original direction, so a purely vertical
					// move gives dirX 0 and no push.
					float dirX = originalDiff.normalized.x;
				
					_collided = true;

					switch(kickBackMode) {
						case KICKBACK_NUDGE: {
							gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(-dirX * _KICKBACK_NUDGE, 0), closestRaycast.point, ForceMode2D.Impulse);
							if(closestRaycast.collider.attachedRigidbody != null) {
								closestRaycast.collider.attachedRigidbody.AddForceAtPosition(new Vector2(dirX * _KICKBACK_NUDGE_OTHER, 0), closestRaycast.point, ForceMode2D.Impulse);
							}

							break;
						}
					
						case KICKBACK_DEFAULT: {
							gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(-dirX * _KICKBACK_DEFAULT, 0), closestRaycast.point, ForceMode2D.Impulse);
							if(closestRaycast.collider.attachedRigidbody != null) {
								closestRaycast.collider.attachedRigidbody.AddForceAtPosition(new Vector2(dirX * _KICKBACK_DEFAULT_OTHER, 0), closestRaycast.point, ForceMode2D.Impulse);
							}
							break;
						}
					}
				}
			}
		}

		// The possibly shortened diff is applied even when nothing was hit, and the triggers are
		// moved to match.
		Vector3 newBrickPosition = gameObject.transform.position;
		newBrickPosition += diff;
		gameObject.transform.position = newBrickPosition;
		_UpdateTriggers();
	}

	/// <summary>
	/// Rotates the brick by rotation degrees about z unless the trigger set for that direction
	/// reports overlaps.
	/// </summary>
	public virtual void Rotate(float rotation) {
		CombinedTrigger[] triggers = null;

		if(rotation > 0) {
			triggers = leftTriggers;
		} else if(rotation < 0) {
			triggers = rightTriggers;
		}

		// A zero rotation, or a missing or empty trigger set, rotates directly with no check, no
		// trigger update and no brickRotated event.
		if(triggers == null || triggers.Length == 0) {
			gameObject.transform.Rotate(Vector3.forward * rotation);
			return;
		}

		CombinedTrigger trigger;
		bool hasCollided = false;
		CombinedTrigger lastCollidedTrigger = triggers[triggers.Length - 1];

		// Walks back from the last trigger while triggers report collisions. lastCollidedTrigger
		// ends as the first trigger of the colliding run at the end: with three triggers where the
		// last two collide, the middle one is chosen. If the last trigger is clear, nothing counts
		// as blocked.
		for(int i = triggers.Length - 1; i >= 0; i--) {
			trigger = triggers[i];
			if(trigger.GetCollisions() != 0) {
				hasCollided = true;
				lastCollidedTrigger = trigger;
			} else {
				break;
			}
		}

		if(hasCollided) {
			// A blocked rotation turns by that trigger's local z angle instead, flags a collision
			// and raises no brickRotated event.
			gameObject.transform.Rotate(Vector3.forward * lastCollidedTrigger.gameObject.transform.localEulerAngles.z);
			_collided = true;
			return;
		}

		gameObject.transform.Rotate(Vector3.forward * rotation);
		_UpdateTriggers();

		_OnBrickRotated();
	}

	/// <summary>
	/// Resizes the box colliders by twice the difference between the old and new amounts: going
	/// from 0 to 0.1 shrinks each box by 0.2 on both axes, and going back to 0 grows it by 0.2.
	/// Colliders that are not boxes keep their size.
	/// </summary>
	public void SetColliderSizeShrinkAmount(float colliderSizeShrinkAmount) {
		float sizeShrinkLeft = (_currentColliderSizeShrinkAmount - colliderSizeShrinkAmount) * 2;
		_AddToColliderSize(sizeShrinkLeft);

		_currentColliderSizeShrinkAmount = colliderSizeShrinkAmount;
	}

	/// <summary>
	/// Casts a row of parallel rays from the leading edge of the collider's bounds, against the
	/// brick's own layer mask, and returns every hit.
	/// </summary>
	private List<RaycastHit2D> _CheckColliderCollision(Collider2D collider, Vector3 direction, float distance) {
		bool isVerticalRay = Mathf.Abs(direction.y) > Mathf.Abs(direction.x);

		// The origin starts at the bottom-left corner; a rightward move uses the right edge lifted
		// by the margin, and an upward move uses the top edge.
		Vector2 originalPoint = collider.bounds.min;

		if(direction.x > 0) {
			originalPoint.x = collider.bounds.max.x;
			originalPoint.y += _HORIZONTAL_RAYCAST_MARGIN;
		} if(direction.y > 0) {
			originalPoint.y = collider.bounds.max.y;
		}

		float pointMaxX = collider.bounds.max.x;
		float pointMaxY = collider.bounds.max.y - _HORIZONTAL_RAYCAST_MARGIN;

		List<RaycastHit2D> raycasts = new List<RaycastHit2D>();

		// Vertical moves step the origin along x across the width; other moves step it along y up
		// to the margin below the top, with one ray every 0.1 units.
		while(originalPoint.x <= pointMaxX && originalPoint.y <= pointMaxY) {
			RaycastHit2D[] collisions = Physics2D.RaycastAll(originalPoint, direction, distance, 1 << gameObject.layer);
			foreach(RaycastHit2D ray in collisions) {
				raycasts.Add(ray);
			}

			if(isVerticalRay) {
				originalPoint.x += _RAYCAST_STEP;
			} else {
				originalPoint.y += _RAYCAST_STEP;
			}
		}

		return raycasts;
	}


	private void _AddToColliderSize(float amount) {
		foreach(Collider2D collider in _colliderList) {
			if(collider is BoxCollider2D) {
				_AddToColliderSize((BoxCollider2D) collider, amount);
			}
		}
	}

	private void _AddToColliderSize(BoxCollider2D boxCollider, float amount) {
		boxCollider.size = boxCollider.size + new Vector2(amount, amount);
	}

	private void _UpdateTriggers() {
		if(_triggerHolder != null) {
			_triggerHolder.transform.position = gameObject.transform.position;
			_triggerHolder.transform.rotation = gameObject.transform.rotation;
			_triggerHolder.transform.localScale = gameObject.transform.localScale;
		}
	}

	private void _OnBrickRotated() {
		if(brickRotated != null) {
			brickRotated();
		}
	}

	/// <summary>
	/// Copies the array into a new list; SeperateTriggers hands this list to the triggers and
	/// changes the layers of its colliders.
	/// </summary>
	private void _SetColliders(Collider2D[] colliders) {
		_colliderList = new List<Collider2D>(colliders);
	}
}
