/*
 * Shows a laser prefab with "On" and "Off" graphics, starting with only On visible. Every frame it
 * sets both materials' texture offsets to a random horizontal value. Subclasses provide the
 * entrance through AnimateIn and call _HandleInComplete, which collapses On vertically over half a
 * second and reveals Off. SetGamePlayRule stores the maximum height from a
 * MaximumHeightGamePlayRule in _laserY.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class PuzzleLaserLayer : BackgroundLayer, IGamePlayRuleInjectable
{
	protected GameObject _worldContainer;
	protected GameObject _laser;
	protected Camera _camera;
	protected float _laserY;

	protected GameObject _onGraphic;
	protected GameObject _offGraphic;
	protected Vector3 _onGraphicScale;

	protected List<Material> _laserMaterials;

	public PuzzleLaserLayer(string laserResourceName, Camera camera, string sortingLayerIn, float parallaxMultiplierIn = 1) : base(sortingLayerIn, parallaxMultiplierIn)
	{
		_camera = camera;
		_laser = Singleton<ResourceManager>.instance.InstantiateByName(laserResourceName, Vector3.zero, _layerContainer);
		_laser.transform.localScale = Vector3.one;
		
		_onGraphic = _laser.FindChildByName("On");
		_offGraphic = _laser.FindChildByName("Off");

		_offGraphic.SetActive(false);

		_laserMaterials = new List<Material>();

		var offRenderer = _offGraphic.GetComponent<Renderer>();
		var onRenderer = _onGraphic.GetComponent<Renderer>();

		// Both renderers are put on the BackgroundLandscapeFront sorting layer, with On at order 2
		// drawn over Off at order 1.
		offRenderer.sortingLayerName = "BackgroundLandscapeFront";
		onRenderer.sortingLayerName = "BackgroundLandscapeFront";

		offRenderer.sortingOrder = 1;
		onRenderer.sortingOrder = 2;
		
		// Reading .material creates per-renderer instances. They are kept for the offset change in
		// Update and registered so Cleanup can release them.
		_laserMaterials.Add(offRenderer.material);
		_laserMaterials.Add(onRenderer.material);

		MaterialUtil.AddMaterial(this, offRenderer.material);
		MaterialUtil.AddMaterial(this, onRenderer.material);

		AddGameObject(_laser);
	}

	public override void Cleanup()
	{
		DoTweenUtil.CleanupTweens(this);
		MaterialUtil.CleanupMaterials(this);
		base.Cleanup();
	}
	
	public virtual void AnimateIn(bool instant = false)
	{
		// no-op, to be modified by subclasses
	}

	protected virtual void _HandleInComplete()
	{
		// The scale tween is registered under this layer, so Cleanup kills it if it is still
		// running.
		DoTweenUtil.AddTween(this, _onGraphic.transform.DOScaleY(0, 0.5f));
		_offGraphic.SetActive(true);
	}

	public virtual void SetGamePlayRule(AbstractGamePlayRule gamePlayRule)
	{
		if (gamePlayRule is MaximumHeightGamePlayRule)
		{
			// Any other rule type leaves _laserY unchanged.
			_laserY = ((MaximumHeightGamePlayRule)gamePlayRule).maxY;
		}
	}

	public override void Update()
	{
		foreach (var material in _laserMaterials)
		{
			// The offset jumps to a random x between 0 and 1 each frame, giving a flicker rather
			// than a steady scroll.
			material.mainTextureOffset = new Vector2(Random.Range(0f, 1f), 0);
		}
	}
}
