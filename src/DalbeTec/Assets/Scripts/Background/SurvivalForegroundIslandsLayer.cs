/*
 * Adds left and right foreground island prefabs to the layer, each wrapped in a BobbingIsland.
 * Cleanup and colour changes go on to both wrappers.
 */
using System.Collections.Generic;
using UnityEngine;

public class SurvivalForegroundIslandsLayer : BackgroundLayer
{
	/// <summary>
	/// Filled only by the constructor, with the left wrapper first and then the right.
	/// </summary>
	private List<BobbingIsland> _bobbingIslands = new List<BobbingIsland>();

	public SurvivalForegroundIslandsLayer(Camera camera, string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
	{
		// Add islands.
		GameObject islandContainerLeft = Singleton<ResourceManager>.instance.InstantiateByName("LWS_ISLAND_FOREGROUND_LEFT", Vector3.zero, null);
		AddGameObject(islandContainerLeft);
		_bobbingIslands.Add(new BobbingIsland(islandContainerLeft));
		GameObject islandContainerRight = Singleton<ResourceManager>.instance.InstantiateByName("LWS_ISLAND_FOREGROUND_RIGHT", Vector3.zero, null);
		AddGameObject(islandContainerRight);
		_bobbingIslands.Add(new BobbingIsland(islandContainerRight));
	}

	public override void Cleanup()
	{
		// Base cleanup runs first, then each island wrapper cleans up.
		base.Cleanup();

		foreach (BobbingIsland bobbingIsland in _bobbingIslands)
		{
			bobbingIsland.Cleanup();
		}
	}

	public void ChangeColour(Color newColour)
	{
		foreach (BobbingIsland bobbingIsland in _bobbingIslands)
		{
			// Every island receives the same colour.
			bobbingIsland.ChangeColour(newColour);
		}
	}
}
