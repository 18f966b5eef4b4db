/*
 * Builds a water strip along the bottom of the camera view, with island sprites stacked on it and
 * a pulsing gradient sprite placed between the middle and front islands. The constructor calls the
 * _Init hook first and then creates everything through the virtual _CreateIsland and
 * _CreateIslandGradient, so subclasses can decorate each island as it is made. Every island goes
 * into _islands for zoom scaling. All but the back centre island are also wrapped in a
 * BobbingIsland for per-frame motion. Island materials are registered with MaterialUtil under this
 * layer and released in Cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class IslandsLayer : BackgroundLayer {

	public const float DEFAULT_ISLAND_WAVE_AMPLITUDE = 0.03f;
	public const float DEFAULT_ISLAND_WAVE_OFFSET = 0.05f;

	private const float _WATER_HEIGHT = 6;
	
	private static Color _GRADIENT_BOTTOM_COLOR = new Color(0.5372549f, 0.57254905f, 0.8509804f);
	private static Color _GRADIENT_TOP_COLOR = new Color(0.23921569f, 0.32156864f, 0.7882353f);

	protected List<GameObject> _islands;
	protected SpriteRenderer _gradientRenderer;

	private List<BobbingIsland> _bobbingIslands;
	private BackgroundWater _backgroundWater;

	public IslandsLayer(Camera camera, string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier) {

		// Empty method which subclasses should use instead of constructor to set themselves up.
		_Init();

		
		// Lower left corner
		Vector3 bottomLeft = camera.ViewportToWorldPoint(Vector3.zero);
		// bottomMid keeps the bottom edge's y but uses x 0 and z 0, so it lies on the world x
		// origin, not at the screen centre.
		Vector3 bottomMid = new Vector3(0.0f, bottomLeft.y, 0f);
		Vector3 bottomRight = camera.ViewportToWorldPoint(new Vector3(1, 0, 0));
		// ViewportToWorldPoint gives the camera's z here, so both corners are flattened onto z 0.
		bottomLeft.z = 0;
		bottomRight.z = 0;
		
		// The water container is anchored at bottomMid, before the anchors are raised for the
		// islands.
		_backgroundWater = new BackgroundWater(camera, _WATER_HEIGHT, _GRADIENT_BOTTOM_COLOR, _GRADIENT_TOP_COLOR);
		GameObject background = _backgroundWater.container;
		background.transform.localPosition = bottomMid;
		AddGameObject(background);

		// Islands stand on top of the water. All three anchors are lifted by the 6-unit water
		// height, so a bottom edge at y -5 gives anchors at y 1.
		bottomLeft.y += _WATER_HEIGHT;
		bottomMid.y += _WATER_HEIGHT;
		bottomRight.y += _WATER_HEIGHT;
		
		_islands = new List<GameObject>();
		_bobbingIslands = new List<BobbingIsland>();
		
		// The back centre island gets 0 for both _Amplitude and _YOffset instead of the defaults.
		// Unlike the others, it gets no BobbingIsland.
		GameObject backBottomCenter = _CreateIsland("ISLAND_BACK_BOTTOM_CENTER", bottomMid, 0, 0);
		AddGameObject(backBottomCenter);
		_islands.Add(backBottomCenter);
		
		// middle
		GameObject middleBottomLeft = _CreateIsland("ISLAND_MIDDLE_BOTTOM_LEFT", bottomLeft, DEFAULT_ISLAND_WAVE_AMPLITUDE, DEFAULT_ISLAND_WAVE_OFFSET);
		AddGameObject(middleBottomLeft);
		_islands.Add(middleBottomLeft);
		
		BobbingIsland backLeft = new BobbingIsland(middleBottomLeft);
		_bobbingIslands.Add(backLeft);
		
		GameObject middleBottomRight = _CreateIsland("ISLAND_MIDDLE_BOTTOM_RIGHT",bottomRight, DEFAULT_ISLAND_WAVE_AMPLITUDE, DEFAULT_ISLAND_WAVE_OFFSET);
		AddGameObject(middleBottomRight);
		_islands.Add(middleBottomRight);
		
		BobbingIsland backRight = new BobbingIsland(middleBottomRight);
		_bobbingIslands.Add(backRight);
		
		// Called here, after the middle islands exist and before the front ones. Any override must
		// set _gradientRenderer, because Update reads it every frame.
		_CreateIslandGradient(bottomMid);
		
		//front
		GameObject frontBottomLeft = _CreateIsland("ISLAND_FRONT_BOTTOM_LEFT", bottomLeft, DEFAULT_ISLAND_WAVE_AMPLITUDE, DEFAULT_ISLAND_WAVE_OFFSET);
		AddGameObject(frontBottomLeft);
		_islands.Add(frontBottomLeft);
		
		BobbingIsland left = new BobbingIsland(frontBottomLeft);
		_bobbingIslands.Add(left);
		
		GameObject frontBottomRight = _CreateIsland("ISLAND_FRONT_BOTTOM_RIGHT", bottomRight, DEFAULT_ISLAND_WAVE_AMPLITUDE, DEFAULT_ISLAND_WAVE_OFFSET);
		AddGameObject(frontBottomRight);
		_islands.Add(frontBottomRight);
		
		BobbingIsland right = new BobbingIsland(frontBottomRight);
		_bobbingIslands.Add(right);

		GameObject frontBottomCenter = _CreateIsland("ISLAND_FRONT_BOTTOM_CENTER", bottomLeft, DEFAULT_ISLAND_WAVE_AMPLITUDE, DEFAULT_ISLAND_WAVE_OFFSET);
		AddGameObject(frontBottomCenter);
		_islands.Add(frontBottomCenter);

		BobbingIsland center = new BobbingIsland(frontBottomCenter);
		_bobbingIslands.Add(center);
	}

	/// <summary>
	/// Runs at the very start of the base constructor, before any island is created. The subclass
	/// constructor body has not run yet, so overrides should only initialise their own fields.
	/// </summary>
	virtual protected void _Init() {
		
	}



	/// <summary>
	/// Bobbing islands are cleaned and the list is nulled, so a second call skips them. The water
	/// is cleaned whenever it is non-null. Materials registered in _CreateIsland are released
	/// before the base container goes.
	/// </summary>
	override public void Cleanup() {

		if (_bobbingIslands != null) {
			foreach (var island in _bobbingIslands) {
				island.Cleanup();
			}
			_bobbingIslands = null;
		}

		if (_backgroundWater != null) {
			_backgroundWater.Cleanup();
		}

		MaterialUtil.CleanupMaterials(this);
		
		base.Cleanup();
	}
	
	

	override public void Update() {
		
		base.Update();
		
		Color gradientColour = _gradientRenderer.color;
		// Alpha oscillates with a 5-second period between 0.3 and 0.7. When the sine peaks at 1,
		// the alpha is 0.5 + 0.2.
		gradientColour.a = 0.5f + Mathf.Sin(Time.time * Mathf.PI * 2 / 5.0f) / 5;
		_gradientRenderer.color = gradientColour;

		// trying to scale islands to always look the same on mobile and desktop
		foreach (GameObject island in _islands) {
			// Islands shrink less as _zoom grows. At _zoom 1 they are scaled 0.9 in x and y; at
			// _zoom 2 they are scaled 0.95.
			float scaler = 1.0f / _zoom;
			island.transform.localScale = new Vector3(1.0f - scaler / 10, 1.0f - scaler / 10, 1);
		}

		foreach (BobbingIsland island in _bobbingIslands) {
			island.Update();
		}
	}

	virtual protected void _CreateIslandGradient(Vector3 bottomMid) {
		GameObject islandGradient = Singleton<ResourceManager>.instance.InstantiateByName("ISLAND_GRADIENT", bottomMid);
		AddGameObject(islandGradient);
		_gradientRenderer = islandGradient.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Instantiates the named prefab at position, then writes the wave parameters to the material
	/// of its "Graphic" child. Reading renderer.material gives that renderer its own material
	/// instance, so the values affect only this island. The instance is registered so Cleanup can
	/// release it.
	/// </summary>
	virtual protected GameObject _CreateIsland(string resourceName, Vector3 position, float amplitude = DEFAULT_ISLAND_WAVE_AMPLITUDE, float offset = DEFAULT_ISLAND_WAVE_OFFSET) {

		GameObject island = Singleton<ResourceManager>.instance.InstantiateByName(resourceName, position);
		GameObject graphic = island.FindChildByName("Graphic");
		
		Renderer renderer = graphic.GetComponent<Renderer>();
		Material material = renderer.material;
		MaterialUtil.AddMaterial(this, material);
		
		material.SetFloat("_Amplitude", amplitude);
		material.SetFloat("_YOffset", offset);
		
		return island;
	}
}
