/// <summary>
/// Chains the current brick: it can't be turned until it lands. Trying to turn it rattles the chains (the brick shakes).
/// </summary>
public class NoRotateBrickModifier : AbstractBrickRotationModifier {
	private static readonly string[]			_CHAIN_SOUNDS			= new string[] {"SFX_CHAIN_1", "SFX_CHAIN_2", "SFX_CHAIN_3", "SFX_CHAIN_4"};

	private string								_chainResource;

	public override void Apply() {
		base.Apply();

		_chainResource = _brick.resourceId + "_NO_ROTATE";
		if(_brick.hasGameObject && !_brick.ContainsChild(_chainResource)
		&& Singleton<ResourceManager>.instance.ResourceExists(_chainResource)) {
			_brick.AddChild(new BrickChildStruct(_chainResource, true, false));
		}

		new RandomAudioEffect(_CHAIN_SOUNDS, 1, 0, 0.95f, 1.05f).Start();

		_OnComplete();
	}

	public override AbstractBrickModifier Clone() {
		return new NoRotateBrickModifier();
	}

	protected override void _Stop(Brick brick) {
		base._Stop(brick);

		// The chains fall off once the brick has landed
		if(_brick != null && _chainResource != null && _brick.ContainsChild(_chainResource)) {
			_brick.RemoveChild(_chainResource);
		}
	}

	protected override void _ShakeAdded() {
		new RandomAudioEffect(_CHAIN_SOUNDS, 1, 0, 0.95f, 1.05f).Start();
	}
}
