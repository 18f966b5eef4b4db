using UnityEngine;

/// <summary>
/// Shakes the brick's graphic (not its colliders) around its place until the modifier is removed: the brick is being
/// cast upon, or its rotation is blocked. Shakes of several modifiers add up.
/// </summary>
public class ShakeModifier : AbstractBrickModifier, INetworkBrickModifier {
	private const float						_SHAKE_AMOUNT			= 0.07f;

	private Vector3							_offset;
	private GameObject						_shakenGraphic;

	public ShakeModifier() : base() {
	}

	public override void Cleanup() {
		if(_brick != null && _shakenGraphic != null && _brick.graphic == _shakenGraphic) {
			_brick.graphicLocalPosition -= _offset;
		}
		_offset = Vector3.zero;
		_shakenGraphic = null;
	}

	public override void Apply() {
		_offset = Vector3.zero;
		_OnComplete();
	}

	public override void Update() {
		if(_brick == null || !_brick.hasGameObject) {
			return;
		}

		if(_brick.graphic != _shakenGraphic) {
			// The brick got a new game object: start from its graphic's own place
			_shakenGraphic = _brick.graphic;
			_offset = Vector3.zero;
		}

		Vector3 offset = new Vector3(Random.Range(-_SHAKE_AMOUNT, _SHAKE_AMOUNT), Random.Range(-_SHAKE_AMOUNT, _SHAKE_AMOUNT), 0f);
		_brick.graphicLocalPosition += offset - _offset;
		_offset = offset;
	}

	public override AbstractBrickModifier Clone() {
		return new ShakeModifier();
	}
}
