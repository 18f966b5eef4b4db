/*
 * Wraps a mist prefab made of a wavy "Clouds" sprite over a "Solid" fill, both tinted with one
 * colour. The constructor sets the cloud material's x offset, squashes the clouds vertically by
 * yScale and lowers them to match. UpdateSizeAndPosition later stretches both sprites to a world
 * rectangle. ChangeSpeed sets the wave speed on the cloud material instance registered in the
 * constructor.
 */
using UnityEngine;

public class MistLayer : BackgroundLayer {

	private const float _CLOUD_POSITION_SCALE = 4f;
	private GameObject _mist;
	private SpriteRenderer _mistCloudsRenderer, _mistSolidRenderer;

	public MistLayer(string sortingLayer, float parallaxMultiplier, Color mistColor, float xOffset = 0, float yScale = 1) : base(sortingLayer, parallaxMultiplier) {

		_mist = Singleton<ResourceManager>.instance.InstantiateByName(ResourceName.CURSED_LINE_MIST, Vector3.zero, _layerContainer);
		_mistCloudsRenderer = _mist.FindChildByName("Clouds").GetComponent<SpriteRenderer>();
		_mistSolidRenderer = _mist.FindChildByName("Solid").GetComponent<SpriteRenderer>();

		_mistCloudsRenderer.color = mistColor;
		_mistSolidRenderer.color = mistColor;

		Material material = _mistCloudsRenderer.material;
		MaterialUtil.AddMaterial(this, material);

		material.SetFloat("_XOffset", xOffset);

		// Scale
		Vector3 dim = _mistCloudsRenderer.transform.localScale;
		dim.y *= yScale;
		_mistCloudsRenderer.transform.localScale = dim;

		// Position. Pushing the waves up by 4 units.
		Vector3 position = _mistCloudsRenderer.transform.localPosition;
		// Local y is 1 at yScale 1 and drops by 4 for each unit of lost scale; for example, yScale
		// 0.5 gives y -1.
		position.y = 1f - (1-yScale) * _CLOUD_POSITION_SCALE;
		_mistCloudsRenderer.transform.localPosition = position;

		AddGameObject(_mist);
	}

	override public void Cleanup() {
		MaterialUtil.CleanupMaterials(this);
		base.Cleanup();
	}
	
	public void UpdateSizeAndPosition(Vector3 bottomLeft, Vector3 topRight) {
		
		float width  = topRight.x - bottomLeft.x;
		float height = topRight.y - bottomLeft.y;
		
		// Only the top edge's y is used for the position; x and z are pinned to 0.
		_mist.transform.position = new Vector3(0, topRight.y, 0);
		
		// Multiplies the current scale by target width over current rendered width. For example, a
		// 10-unit-wide cloud and a 20-unit target double the x scale. The clouds are fitted in x
		// only, while the solid below is fitted in both x and y.
		float overalScalerX =  width / _mistCloudsRenderer.bounds.size.x;
		Vector3 scale = _mistCloudsRenderer.transform.localScale;
		scale.x *= overalScalerX;
		_mistCloudsRenderer.transform.localScale = scale;

		float solidScalerX = width  / _mistSolidRenderer.bounds.size.x;
		float solidScalerY = height / _mistSolidRenderer.bounds.size.y;

		// WARN: you cannot chain .x and .y for localScale
		scale = _mistSolidRenderer.transform.localScale;
		scale.x *= solidScalerX;
		scale.y *= solidScalerY;
		_mistSolidRenderer.transform.localScale = scale;
	}
	
	public void ChangeSpeed(float newSpeed) {
		Material mat = _mistCloudsRenderer.material;
		mat.SetFloat("_WaveSpeed", newSpeed);
	}
}
