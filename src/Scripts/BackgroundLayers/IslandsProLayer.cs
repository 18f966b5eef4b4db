/*
 * Extends the island layer with a lightning effect. Each island's material gets a matching "_DARK"
 * texture, and a shared _LightningModifier value is pushed to all of those materials. DoLightning
 * sets the value to 1, then tweens it to 0 over 0.2 seconds, re-applying it on every tween step.
 * The island gradient is recoloured to a fixed colour.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class IslandsProLayer : IslandsLayer {

	private const float _FADE_TIME = 0.2f;

	private Color _overlayColor;
	private List<Renderer> _renderers;
	private List<Material> _materials;
	private float _lightningAmount;

	public IslandsProLayer(Camera camera, string sortingLayer, float parallaxMultiplier) : base(camera, sortingLayer, parallaxMultiplier) {

	}

	/// <summary>
	/// The lists are created here, not in the constructor. The base constructor calls
	/// _CreateIsland, which adds to them, before this class's constructor body runs.
	/// </summary>
	override protected void _Init() {
		_renderers = new List<Renderer>();
		_materials = new List<Material>();
	}

	override public void Cleanup() {
		DoTweenUtil.CleanupTweens(this);
		MaterialUtil.CleanupMaterials(this);
		base.Cleanup();
	}

	public void DoLightning() {

		// The value is applied at once, so the islands show full strength before the tween takes
		// its first step.
		_lightningAmount = 1.0f;
		_UpdateAlpha();

		DoTweenUtil.AddTween(
			this, 
			 DOTween.To(() => {
				return _lightningAmount;
			}
			, x => _lightningAmount = x
			, 0
			, _FADE_TIME)
			.OnUpdate(_UpdateAlpha));

	}

	override protected void _CreateIslandGradient(Vector3 bottomMid) {
		base._CreateIslandGradient(bottomMid);
		_gradientRenderer.color = ColorUtil.FromHex32(0x118FD9AE);
	}

	override protected GameObject _CreateIsland(string resourceName, Vector3 position, float amplitude = DEFAULT_ISLAND_WAVE_AMPLITUDE, float offset = DEFAULT_ISLAND_WAVE_OFFSET) {

		GameObject island = base._CreateIsland(resourceName, position, amplitude, offset);
		
		// The dark texture is looked up by the island's resource name with "_DARK" appended.
		Texture lightningTexture = (Texture)Singleton<ResourceManager>.instance.GetRawByName(resourceName + "_DARK");

		GameObject graphic = island.FindChildByName("Graphic");
		
		Renderer renderer = graphic.GetComponent<Renderer>();
		Material material = renderer.material;
		_materials.Add(material);
		MaterialUtil.AddMaterial(this, material);

		material.SetTexture("_LightningTex", lightningTexture);
		// During construction _lightningAmount is still 0, so every island starts with a modifier
		// of 0.
		material.SetFloat("_LightningModifier", _lightningAmount);

		_renderers.Add(renderer);
		return island;
	}

	/// <summary>
	/// Writes the current amount to every stored island material. It runs as the tween's OnUpdate
	/// callback and once directly from DoLightning.
	/// </summary>
	private void _UpdateAlpha() {
		foreach (var material in _materials) {
			material.SetFloat("_LightningModifier", _lightningAmount);
		}
	}
}
