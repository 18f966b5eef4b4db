/*
 * Draws a lightning strike on demand. DoLightning spawns a white flash sprite and a branching
 * chain of line renderers, running from a random point on the top edge to near the bottom, and
 * plays one of three strike sounds. Update advances one timer that fades the flash out over 0.1
 * seconds and the bolt lines between 0.2 and 0.4 seconds, then destroys the lines and resets.
 * _BRANCH_COUNT is static, so every instance shares it; it is reset at the start of each strike.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class LightningLayer : BackgroundLayer {

	private const float _FLASH_DURATION                       = 0.1f;
	private const float _FLASH_ALPHA                          = 0.65f;
	private const float _LIGHTNING_DURATION                   = 0.4f;
	private const float _LIGHTNING_FADE_DURATION              = 0.2f;
	private const float _LIGHTNING_BOTTOM_RANDOM_OFFSET       = 5f / 48f;
	private const float _LIGHTNING_BRANCH_CHANCE              = 20;
	private const float _LIGHTNING_RANDOM_OFFSET              = 20;
	private const int   _LIGHTNING_MAX_BRANCHES               = 4;
	private const int   _LIGHTNING_BRANCH_POSITION            = 3;
	private const float _LIGHTNING_BOTTOM_OFFSET              = 0;

	private Camera _camera;

	/// <summary>
	/// Counts the lines created in the current strike's recursion and caps branching.
	/// </summary>
	static private int _BRANCH_COUNT;

	private List<LineRenderer> _lineRenderers = new List<LineRenderer>();

	private string _resource;

	private float _time;
	private Renderer _lightningFlash;

	public LightningLayer(string sortingLayer, Camera camera, float parallaxMultiplier = 1.0f) : base(sortingLayer, parallaxMultiplier) {

		_camera = camera;

	}

	override public void Cleanup() {
		_ClearLightning();
		MaterialUtil.CleanupMaterials(this);
		base.Cleanup();
	}

	/// <summary>
	/// Destroys every bolt segment's GameObject and empties the list. Update's line fade only runs
	/// while the list is non-empty.
	/// </summary>
	private void _ClearLightning() {

		foreach(LineRenderer line in _lineRenderers) {
			GameObject.Destroy(line.gameObject);
		}
		
		_lineRenderers.Clear();
	}

	public void DoLightning() {
		
		// Resetting the timer restarts both the flash fade and the bolt fade from the beginning.
		_time = 0;
		
		Vector3 bottomLeft = _camera.ViewportToWorldPoint(new Vector3(0, 0));
		bottomLeft.z = 0;

		GameObject flash = Singleton<ResourceManager>.instance.InstantiateByName("LIGHTNING_FLASH", Vector3.zero, _layerContainer);
		flash.SetLayerRecursively(_layerContainer.layer);
		SpriteRenderer sprite = flash.GetComponent<SpriteRenderer>();
		
		// The flash sprite is scaled up 100 times and anchored at the view's bottom-left corner.
		flash.transform.localScale = new Vector3(100, 100);
		flash.transform.position = bottomLeft;
		
		_lightningFlash = flash.GetComponent<Renderer>();
		_lightningFlash.sortingLayerName = sortingLayer;
		Material material = _lightningFlash.material;
		MaterialUtil.AddMaterial(this, material);

		material.color = new Color(1, 1, 1, _FLASH_ALPHA);
		

		// The top point is at a random viewport x. The bottom point drifts up to 5/48 of the
		// viewport width either way, so r 0.5 gives a bottom between about 0.396 and 0.604.
		float r = Random.Range(0.0f, 1.0f);
		Vector3 top    = _camera.ViewportToWorldPoint(new Vector3(r,1));
		top.z = 0;

		Vector3 bottom = _camera.ViewportToWorldPoint(new Vector3(r + Random.Range(-_LIGHTNING_BOTTOM_RANDOM_OFFSET, _LIGHTNING_BOTTOM_RANDOM_OFFSET),0));
		bottom.z = 0;
		bottom.y = bottom.y;

		(new LocalRandomAudioEffect(new string[] { AudioName.LIGHTNING_STRIKE_01, AudioName.LIGHTNING_STRIKE_02, AudioName.LIGHTNING_STRIKE_03 })).Start();
		_BRANCH_COUNT = 0;
		
		_CreateLightningBranch(top, bottom);

	}

	override public void Update() {
		base.Update();
		_time += Time.deltaTime;
		
		if (_lightningFlash != null) {

			// Alpha falls linearly from 0.65 at _time 0 to 0 at 0.1 s; for example, 0.05 s gives
			// 0.325. Once it reaches 0 or below, the flash object is destroyed.
			float flashAlpha = (_FLASH_DURATION - _time) / _FLASH_DURATION * _FLASH_ALPHA;
			Material material = _lightningFlash.material;
			material.color = new Color(1,1,1, flashAlpha);
			
			if (flashAlpha <= 0) {
				GameObject.Destroy(_lightningFlash.gameObject);
			}
		}
		
		if (_lineRenderers.Count > 0) {

			if (_time > _LIGHTNING_FADE_DURATION) {
				foreach(LineRenderer line in _lineRenderers) {
					// Line alpha goes from 1 at 0.2 s down to 0 at 0.4 s; for example, 0.3 s gives
					// 0.5.
					float alpha = (_time - _LIGHTNING_FADE_DURATION) / _LIGHTNING_FADE_DURATION;
					Color color = new Color(1,1,1,1 - alpha);
					
					line.SetColors(color, color);
				}
			}
			
			// At 0.4 s the lines are removed and the timer restarts at 0.
			if (_time >= _LIGHTNING_DURATION) {
				_time = 0;
				_ClearLightning();
			}
		}
	}
	/// <summary>
	/// Draws one 10-point line from top to bottom, so the prefab's LineRenderer needs room for 10
	/// positions. At point index 3 it may recurse into a branch that starts there and ends up to 20
	/// units left or right of bottom. Random.Range(0, 100) returns 0 to 99, so 79 of the 100
	/// results (21 to 99) branch. Branching stops once _BRANCH_COUNT reaches 4, which limits a
	/// strike to 4 lines.
	/// </summary>
	private void _CreateLightningBranch(Vector3 top, Vector3 bottom) {

		_BRANCH_COUNT++;
		
		GameObject newLightning = Singleton<ResourceManager>.instance.InstantiateByName("LIGHTNING_PART", top, _layerContainer);
		newLightning.GetComponent<Renderer>().sortingLayerName = sortingLayer;
		
		LineRenderer lineRenderer = newLightning.GetComponent<LineRenderer>();
		
		lineRenderer.gameObject.SetLayerRecursively(_layerContainer.layer);
		
		_lineRenderers.Add(lineRenderer);
		
		for (int i = 0; i < 10; i++) {
			// i / 9f runs from 0 to 1 across the 10 points, so the last point starts on bottom.
			// Every point but the first is then jittered by up to one unit in x.
			Vector3 position = Vector3.Lerp(top, bottom, i / 9f);
			
			if (i > 0) {
				position += new Vector3(Random.Range(-1.0f, 1.0f), 0);
			}

			lineRenderer.SetPosition(i, position);

			if (i == _LIGHTNING_BRANCH_POSITION && _BRANCH_COUNT < _LIGHTNING_MAX_BRANCHES) {
				
				if (Random.Range(0, 100) > _LIGHTNING_BRANCH_CHANCE) {

					Vector3 newBottom = bottom;
					newBottom.x += Random.Range(-_LIGHTNING_RANDOM_OFFSET, _LIGHTNING_RANDOM_OFFSET);

					_CreateLightningBranch(position, newBottom);	

				}

			}

		}

	}

}
