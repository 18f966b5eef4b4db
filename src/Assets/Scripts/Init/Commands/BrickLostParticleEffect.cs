using UnityEngine;

/// <summary>
/// Shows a particle effect where a lost brick left the screen: at the edge it fell past (the bottom, or the left or
/// right side), raised yOffset units above the bottom of the screen. Without a resource name it shows nothing.
/// </summary>
public class BrickLostParticleEffect : AbstractEffect, IGameWorldInjectable, IInjectable, IPlacedBrickInjectable, IZoomableCameraInjectable
{
	// How long a particle without its own auto destroy lives when its particle system doesn't say
	private const float _DEFAULT_LIFE_TIME = 3f;

	private string _resourceName;

	private float _yOffset;

	private Brick _lostBrick;

	private GameObject _gameWorld;

	private ZoomableCamera _zoomableCamera;

	public BrickLostParticleEffect(string resourceName, float yOffset, bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
	{
		this._resourceName = resourceName;
		this._yOffset = yOffset;
	}

	public void SetPlacedBrick(Brick brick)
	{
		this._lostBrick = brick;
	}

	public void SetGameWorld(GameObject gameWorld)
	{
		this._gameWorld = gameWorld;
	}

	public void SetZoomableCamera(ZoomableCamera zoomableCamera)
	{
		this._zoomableCamera = zoomableCamera;
	}

	public override AbstractEffect Clone()
	{
		return new BrickLostParticleEffect(this._resourceName, this._yOffset, this.instant, this.target);
	}

	protected override void _Start()
	{
		if (!string.IsNullOrEmpty(this._resourceName) && this._lostBrick != null)
		{
			GameObject particle = Singleton<ResourceManager>.instance.InstantiateByName(this._resourceName, this._GetPosition());

			if (this._gameWorld != null)
			{
				WBTools.SetLayerRecursively(particle, this._gameWorld.layer, WBTools.LayerType.ANY);
			}

			if (particle.GetComponent<ParticleSystemAutoDestroy>() == null)
			{
				ParticleSystem particleSystem = particle.GetComponentInChildren<ParticleSystem>();
				Object.Destroy(particle, particleSystem != null ? particleSystem.duration : _DEFAULT_LIFE_TIME);
			}
		}

		this._CompleteAndFinish();
	}

	private Vector3 _GetPosition()
	{
		Vector3 position = this._lostBrick.globalPosition;

		if (this._zoomableCamera != null)
		{
			position.x = Mathf.Clamp(position.x, this._zoomableCamera.leftEdge, this._zoomableCamera.rightEdge);
			position.y = Mathf.Max(position.y, this._zoomableCamera.bottomEdge) + this._yOffset;
		}

		position.z = 0f;

		return position;
	}
}
