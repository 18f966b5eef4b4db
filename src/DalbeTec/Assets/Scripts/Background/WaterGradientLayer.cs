/*
 * Places a gradient water block at the bottom edge of the camera's view with a horizon prefab on
 * top of it, and adds both to the layer.
 */
using UnityEngine;

class WaterGradientLayer : BackgroundLayer
{
	// Constants.
	private const float _WATER_HEIGHT = 6.0f;

	// Members.
	private BackgroundWater _water = null;


	public WaterGradientLayer(string sortingLayer, Camera camera, float parallaxMultiplier, Color bottomColour, Color topColour) : base(sortingLayer, parallaxMultiplier)
	{
		// Add water at bottom of screen.
		Vector3 bottomOfScreen = camera.ViewportToWorldPoint(Vector3.zero);
		Vector3 waterPosition = new Vector3(0.0f, bottomOfScreen.y, 0.0f);

		_water = new BackgroundWater(camera, _WATER_HEIGHT, bottomColour, topColour);
		GameObject waterContainer = _water.container;
		waterContainer.transform.localPosition = waterPosition;
		AddGameObject(waterContainer);

		// Add horizon.
		waterPosition.y += _WATER_HEIGHT;
		GameObject horizon = Singleton<ResourceManager>.instance.InstantiateByName("PRO_HORIZON", waterPosition, null);
		AddGameObject(horizon);
	}

	public override void Cleanup()
	{
		// Water cleanup runs before the layer's own cleanup.
		if (_water != null)
		{
			_water.Cleanup();
		}

		base.Cleanup();
	}
}
