using UnityEngine;

/* RainLayer - a rain particle system falling over the whole view. */
class RainLayer : BackgroundLayer
{
	private const float _RAIN_Y = 30.0f;

	public RainLayer(string resourceName, string sortingLayer) : base(sortingLayer, 0.0f)
	{
		GameObject rain = Singleton<ResourceManager>.instance.InstantiateByName(resourceName, new Vector3(0.0f, _RAIN_Y, 0.0f), _layerContainer);
		AddGameObject(rain);
	}
}
