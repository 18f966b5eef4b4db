/*
 * Mirrors a Brick's animations, modifiers, children, physical state and removal from the client
 * with authority to every other copy. Brick events on the authority side become Commands, which
 * the server relays as ClientRpcs that only non-authority copies act on; children go through a
 * synced list instead. Modifier changes and the switch to physical carry the transform syncer's
 * time, so remote copies apply them only once their interpolation time catches up. Events that
 * arrive before authority, connection or the Brick exist are cached and replayed in
 * OnStartAuthority or _Init.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Networking;

[RequireComponent (typeof(NetworkTransformSyncer))]
public class NetworkBrick : NetworkTowerPart, IGamePlayControllerInjectable, IInjectable, ITowerInjectable {
	/// <summary>
	/// Seconds a remote copy waits after _Init before Update calls SetAsView on its brick.
	/// </summary>
	private const float _VIEW_TIME = 0.1f;

	/// <summary>
	/// Changed only on the server through Cmd_AddChild and Cmd_RemoveChild; remote copies rebuild
	/// their children from it in _HandleChildrenChanged.
	/// </summary>
	[SerializeField] private BrickChildSyncList _children = new BrickChildSyncList();

	private Brick _brick {
		get { return (Brick)_worldObject; }
	}
	private Tower _tower;
	private AbstractGamePlayController _gamePlayController;

	/// <summary>
	/// Holds an animation for later: on the authority side it is replayed in OnStartAuthority, and
	/// on a remote copy that has no brick yet it is shown in _Init.
	/// </summary>
	private string _cachedAnimation;
	/// <summary>
	/// Stays -1 until Rpc_MakePhysical arrives; Update treats any value above 0 as a pending switch
	/// to physical.
	/// </summary>
	private float _physicalTime = -1;
	private bool _physical = false;
	private Vector3 _physicalPos;

	/// <summary>
	/// Network modifiers applied before this client had authority or a connection; OnStartAuthority
	/// sends them by type name.
	/// </summary>
	private List<AbstractBrickModifier> _originCachedModifiers = new List<AbstractBrickModifier> ();
	/// <summary>
	/// Modifier names received before the remote brick existed; _Init creates and applies them.
	/// </summary>
	private List<string> _cachedModifiers = new List<string> ();
	/// <summary>
	/// Queued remote modifier changes, each run by Update once the interpolation time reaches its
	/// time.
	/// </summary>
	private List<AbstractTimedAction> _timedActions = new List<AbstractTimedAction> ();

	/// <summary>
	/// Set when Remove could not send the removal; OnStartAuthority completes it.
	/// </summary>
	private bool _toRemove = false;
	private float _viewTime;

	protected override void _Init () {
		base._Init ();

		// Non-physical bricks do not interpolate position or rotation; Update turns both back on
		// when the brick becomes physical.
		if (!_brick.physical) {
			_networkTransformSyncer.interpolateHorizontal = false;
			_networkTransformSyncer.interpolateRotation = false;
		}

		if (!hasAuthority) {
			_brick.PrepareForView ();
			_viewTime = _VIEW_TIME;
		}

		if (_cachedAnimation != null) {
			_brick.ShowAnimation (_cachedAnimation);
			_cachedAnimation = null;
		}

		// Names that _CreateNetworkModifier cannot resolve give null and are skipped.
		if (_cachedModifiers.Count > 0) {
			foreach (string modifierName in _cachedModifiers) {
				AbstractBrickModifier modifier = _CreateNetworkModifier (modifierName);
				if (modifier != null) {
					_brick.ApplyModifier (modifier);
				}
			}
		}

		// The controller is told about the spawned brick only for the two remote controller types;
		// any other controller gets nothing.
		if (!hasAuthority) {
			if (_gamePlayController is RemoteGamePlayController) {
				((RemoteGamePlayController)_gamePlayController).SetSpawnedBrick (_brick);
			} else if (_gamePlayController is RemoteRoofController) {
				((RemoteRoofController)_gamePlayController).SetSpawnedBrick (_brick);
			}
		}
	}

	protected override void _CreateWorldObject () {
		_worldObject = new Brick (resourceName, null);
	}

	protected override void _RegisterEventHandlers () {
		_children.Callback = _HandleChildrenChanged;

		_brick.animate += _HandleAnimate;
		_brick.modifierApply += _HandleModifierApplied;
		_brick.modifierRemove += _HandleModifierRemoved;
		_brick.addChild += _HandleAddChild;
		_brick.removeChild += _HandleRemoveChild;
		_brick.makePhysical += _HandleBrickMadePhysical;
	}

	/// <summary>
	/// Takes the brick out of the tower and unsubscribes every handler added in
	/// _RegisterEventHandlers before the base cleanup runs.
	/// </summary>
	public override void Cleanup () {
		if (_brick != null) {
			if (_tower != null) {
				_tower.RemoveTowerPart (_brick, true);
			}

			_brick.animate -= _HandleAnimate;
			_brick.modifierApply -= _HandleModifierApplied;
			_brick.modifierRemove -= _HandleModifierRemoved;
			_brick.addChild -= _HandleAddChild;
			_brick.removeChild -= _HandleRemoveChild;
			_brick.makePhysical -= _HandleBrickMadePhysical;
		}
		
		base.Cleanup ();
	}

	/// <summary>
	/// With authority (or forced) and a connection, final transform and scale are flushed so remote
	/// copies end at the right place, then Cmd_Remove destroys every copy. Otherwise the object is
	/// hidden only when forced, and the removal waits in _toRemove.
	/// </summary>
	public void Remove (bool countAsBrickLost, bool forced=false) {
		if (hasAuthority || forced) {
			if (NetManager.instance.connected) {
				if (_networkTransformSyncer != null) {
					_networkTransformSyncer.ForceSend ();
				}

				if (_networkScaleSyncer != null) {
					_networkScaleSyncer.ForceSend ();
				}

				gameObject.SetActive (false);

				Cmd_Remove (countAsBrickLost);
				return;
			}
		}

		if (forced) {
			gameObject.SetActive (false);
		}

		_toRemove = true;
	}

	public override void OnStartAuthority () {
		base.OnStartAuthority ();

		if (_toRemove) {
			_toRemove = false;

			Cmd_Remove (false);
			gameObject.SetActive (false);
		} else {
			if (_cachedAnimation != null) {
				Rpc_Animate (_cachedAnimation);
				_cachedAnimation = null;
			}

			if (_originCachedModifiers.Count > 0) {
				while (_originCachedModifiers.Count > 0) {
					// Sent with time 0, so remote copies apply them on the first Update where the
					// interpolation time is at least 0.
					string modifierName = _originCachedModifiers [0].GetType ().Name;
					Cmd_ApplyModifier (modifierName, 0);
					_originCachedModifiers.RemoveAt (0);
				}
			}
		}
	}

	public void SetTower (Tower tower) {
		_tower = tower;
	}

	public void SetGamePlayController (AbstractGamePlayController gamePlayController) {
		_gamePlayController = gamePlayController;
	}

	private void Update () {
		// Everything below drives only remote, non-local copies.
		if (hasAuthority || isLocalObject) {
			return;
		}

		// With 0.1 s and frames of 0.016 s the value falls to -0.012 after seven frames, is
		// clamped to 0, and SetAsView runs once.
		if (_viewTime > 0) {
			_viewTime -= Time.deltaTime;

			if (_viewTime < 0) {
				_viewTime = 0;
				_brick.SetAsView ();
			}
		}

		// Once interpolation reaches the sender's timestamp the brick snaps to the reported
		// position, joins the tower, regains full interpolation and is reported as placed;
		// _physical keeps this to a single run.
		if (!_physical && _physicalTime > 0 && _networkTransformSyncer.interpolateTime >= _physicalTime) {
			_physical = true;

			transform.position = _physicalPos;

			_tower.AddTowerPart (_brick);

			_networkTransformSyncer.interpolateHorizontal = true;
			_networkTransformSyncer.interpolateRotation = true;

			if (_gamePlayController is RemoteGamePlayController) {
				((RemoteGamePlayController)_gamePlayController).SetBrickPlaced (_brick);
			} else if (_gamePlayController is RemoteRoofController) {
				((RemoteRoofController)_gamePlayController).SetBrickPlaced (_brick);
			}
		}

		// Ready actions are gathered first and removed afterwards, so _timedActions is not changed
		// while it is being scanned.
		List<AbstractTimedAction> timedActionsToExecute = new List<AbstractTimedAction> ();
		for (int i = 0; i < _timedActions.Count; i++) {
			AbstractTimedAction timedAction = _timedActions [i];

			if (_networkTransformSyncer.interpolateTime >= timedAction.time) {
				timedActionsToExecute.Add (timedAction);
			}
		}

		for (int i = 0; i < timedActionsToExecute.Count; i++) {
			AbstractTimedAction timedAction = timedActionsToExecute [i];

			timedAction.Execute (_brick);

			_timedActions.Remove (timedAction);
		}
	}

	[Command]
	void Cmd_Remove (bool countAsBrickLost) {
		Rpc_Remove (countAsBrickLost);
	}

	[ClientRpc]
	void Rpc_Remove (bool countAsBrickLost) {
		if (!hasAuthority) {
			if (_gamePlayController is RemoteGamePlayController) {
				((RemoteGamePlayController)_gamePlayController).SetBrickLost (_brick, countAsBrickLost);
			} else if (_gamePlayController is RemoteRoofController) {
				((RemoteRoofController)_gamePlayController).SetBrickLost (_brick, countAsBrickLost);
			}
		}

		Destroy (gameObject);
	}

	[Command]
	void Cmd_MakePhysical (float time, float xPos, float yPos) {
		Rpc_MakePhysical (time, xPos, yPos);
	}

	[ClientRpc]
	void Rpc_MakePhysical (float time, float xPos, float yPos) {
		if (!hasAuthority) {
			_physicalTime = time;
			_physicalPos = new Vector3 (xPos, yPos, 0);
		}
	}

	[Command]
	void Cmd_SetAutoRotate () {
		Rpc_SetAutoRotate ();
	}

	[ClientRpc]
	void Rpc_SetAutoRotate () {
		if (!hasAuthority) {
			_networkTransformSyncer.interpolateRotation = true;
		}
	}

	[Command]
	void Cmd_Animate (string value) {
		Rpc_Animate (value);
	}

	[ClientRpc]
	void Rpc_Animate (string value) {
		if (!hasAuthority) {
			if (_brick != null) {
				_brick.ShowAnimation (value);
			} else {
				_cachedAnimation = value;
			}
		}
	}

	[Command]
	void Cmd_ApplyModifier (string modifierName, float time) {
		Rpc_ApplyModifier (modifierName, time);
	}

	[ClientRpc]
	void Rpc_ApplyModifier (string value, float time) {
		if (!hasAuthority) {
			if (_brick != null) {
				_timedActions.Add (new AddModifierTimedAction (value, time));
			} else if (_cachedModifiers != null) {
				_cachedModifiers.Add (value);
			}
		}
	}

	[Command]
	void Cmd_RemoveModifierAt (int index, float time) {
		Rpc_RemoveModifierAt (index, time);
	}

	[ClientRpc]
	void Rpc_RemoveModifierAt (int index, float time) {
		if (!hasAuthority) {
			if (_brick != null) {
				_timedActions.Add (new RemoveModifierTimedAction (index, time));
			} else if (_cachedModifiers != null && _cachedModifiers.Count > index) {
				_cachedModifiers.RemoveAt (index);
			}
		}
	}

	[Command]
	void Cmd_AddChild (BrickChildStruct brickChildStruct, int layer) {
		_children.Add (brickChildStruct);
	}

	[Command]
	void Cmd_RemoveChild (string resourceName) {
		// Only the first child with the matching resource name is removed, and the break ends the
		// loop before the changed list is enumerated again.
		foreach (BrickChildStruct childStruct in _children) {
			if (childStruct.resourceName == resourceName) {
				_children.Remove (childStruct);
				break;
			}
		}
	}

	/// <summary>
	/// Without authority or a connection the animation is kept for OnStartAuthority.
	/// </summary>
	void _HandleAnimate (Brick brick, string animationName) {
		if (hasAuthority && NetManager.instance.connected) {
			Cmd_Animate (animationName);
		} else {
			_cachedAnimation = animationName;
		}
	}

	/// <summary>
	/// Nothing is cached here, so a brick made physical while offline is never announced.
	/// </summary>
	void _HandleBrickMadePhysical (Brick brick) {
		if (hasAuthority && NetManager.instance.connected) {
			Cmd_MakePhysical (_networkTransformSyncer.time, transform.position.x, transform.position.y);
		}
	}

	void _HandleModifierApplied (AbstractBrickModifier modifier) {
		// Only INetworkBrickModifier types are sent, by their type name.
		if (modifier is INetworkBrickModifier) {
			string modifierName = modifier.GetType ().Name;

			if (hasAuthority && NetManager.instance.connected) {
				Cmd_ApplyModifier (modifierName, _networkTransformSyncer.time);
			} else {
				_originCachedModifiers.Add (modifier);
			}
		}

		// Auto-rotation turns on rotation interpolation on remote copies at once, without waiting
		// for the timestamp.
		if (modifier is AutoRotateBrickModifier && hasAuthority && NetManager.instance.connected) {
			Cmd_SetAutoRotate ();
		}
	}

	void _HandleModifierRemoved (AbstractBrickModifier modifier, int index) {
		if (modifier is INetworkBrickModifier) {
			if (hasAuthority && NetManager.instance.connected) {
				// Turns the index among all modifiers into an index among network ones: for [A
				// network, B local, C network], removing C at 2 counts only A and sends 1.
				int networkModifierIndex = 0;
				List<AbstractBrickModifier> modifiers = _brick.GetModifiers<AbstractBrickModifier> ();
				for (int i = 0; i < index; i++) {
					if (modifiers [i] is INetworkBrickModifier) {
						networkModifierIndex++;
					}
				}

				Cmd_RemoveModifierAt (networkModifierIndex, _networkTransformSyncer.time);
			} else if (_originCachedModifiers.Contains (modifier)) {
				_originCachedModifiers.Remove (modifier);
			}
		}
	}

	void _HandleAddChild (TowerPart towerPart, BrickChildStruct brickChildStruct, int layer) {
		if (hasAuthority && NetManager.instance.connected) {
			Cmd_AddChild (brickChildStruct, layer);
		}
	}

	void _HandleRemoveChild (TowerPart towerPart, string resourceName) {
		if (hasAuthority && NetManager.instance.connected) {
			Cmd_RemoveChild (resourceName);
		}
	}

	void _HandleChildrenChanged (SyncList<BrickChildStruct>.Operation op, int index) {
		// Every change rebuilds the brick's whole child set from a copy of the synced list.
		if (!hasAuthority && NetManager.instance.connected) {
			_brick.SyncChildren (new List<BrickChildStruct> (_children));
		}
	}

	/// <summary>
	/// Returns null for an empty name, an unknown type, an abstract type, or a type that is not
	/// both an AbstractBrickModifier and an INetworkBrickModifier; otherwise it creates one with
	/// the parameterless constructor.
	/// </summary>
	private static AbstractBrickModifier _CreateNetworkModifier (string modifierName) {
		if (string.IsNullOrEmpty (modifierName)) {
			return null;
		}

		Type type = Type.GetType (modifierName);
		if (type == null || type.IsAbstract || !typeof(AbstractBrickModifier).IsAssignableFrom (type) || !typeof(INetworkBrickModifier).IsAssignableFrom (type)) {
			return null;
		}

		return (AbstractBrickModifier)Activator.CreateInstance (type);
	}

	/// <summary>
	/// A deferred change stamped with the sender's syncer time; the base Execute does nothing.
	/// </summary>
	private abstract class AbstractTimedAction {
		public float time;

		public AbstractTimedAction (float timeIn) {
			time = timeIn;
		}

		public virtual void Execute (Brick brick) {
		}
	}

	private class AddModifierTimedAction : AbstractTimedAction {
		private string _modifierName;

		public AddModifierTimedAction (string modifierNameIn, float timeIn) : base (timeIn) {
			_modifierName = modifierNameIn;
		}

		public override void Execute (Brick brick) {
			AbstractBrickModifier modifier = _CreateNetworkModifier (_modifierName);

			if (modifier != null) {
				brick.ApplyModifier (modifier);
			}
		}
	}

	/// <summary>
	/// The index counts network modifiers only, as computed in _HandleModifierRemoved.
	/// </summary>
	private class RemoveModifierTimedAction : AbstractTimedAction {
		private int _index;

		public RemoveModifierTimedAction (int indexIn, float timeIn) : base (timeIn) {
			_index = indexIn;
		}

		public override void Execute (Brick brick) {
			brick.RemoveModifierAt (_index);
		}
	}
}
