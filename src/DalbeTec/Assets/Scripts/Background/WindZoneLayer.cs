/*
 * Adds one wind prefab inside the layer container at x -41, turned 90 degrees about y.
 */
using UnityEngine;

class WindZoneLayer : BackgroundLayer
{
	public WindZoneLayer(string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
	{
		GameObject windZone = Singleton<ResourceManager>.instance.InstantiateByName("WIND", new Vector3(-41.0f, 0.0f, 0.0f), _layerContainer);
		windZone.transform.rotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
		AddGameObject(windZone);
	}
}
