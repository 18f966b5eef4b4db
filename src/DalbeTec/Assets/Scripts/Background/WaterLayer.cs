/*
 * Spawns the pro or plain water prefab at the bottom of the camera's view inside the layer
 * container, then stretches it vertically with the layer's zoom.
 */
using UnityEngine;

public class WaterLayer : BackgroundLayer
{
	private GameObject _water;


	public WaterLayer(bool pro, string sortingLayer, Camera camera, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
	{
		// Add water at bottom of screen.
		Vector3 bottomOfScreen = camera.ViewportToWorldPoint(Vector3.zero);
		Vector3 position = new Vector3(0.0f, bottomOfScreen.y, 0.0f);

		if (pro == true)
		{
			_water = Singleton<ResourceManager>.instance.InstantiateByName("WATERPRO", position, _layerContainer);
		}
		else
		{
			_water = Singleton<ResourceManager>.instance.InstantiateByName("WATER", position, _layerContainer);
		}

		// Gives the whole prefab hierarchy the container's Unity layer.
		WBTools.SetLayerRecursively(_water, _layerContainer.layer);
	}

	public override void Update()
	{
		base.Update();

		// ZOOM //
		Vector3 scale = _water.transform.localScale;
		// The y scale follows _zoom, read after base.Update; x and z keep the prefab's values.
		scale.y = _zoom;
		_water.transform.localScale = scale;
	}
}
