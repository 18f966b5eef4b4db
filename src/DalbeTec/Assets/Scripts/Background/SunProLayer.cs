/*
 * Adds a single sun prefab to a background layer, placed at x 0 and 9 units up before it is handed
 * to AddGameObject.
 */
using UnityEngine;

public class SunProLayer : BackgroundLayer
{
	private GameObject _sun;


	public SunProLayer(Camera camera, string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
	{
		// Add sun.
		_sun = Singleton<ResourceManager>.instance.InstantiateByName("DESERT_PRO_SUN", Vector3.zero, null);
		_sun.transform.localPosition = new Vector3(0.0f, 9.0f, 0.0f);
		AddGameObject(_sun);
	}
}
