using UnityEngine;

/// <summary>
/// Put on a text object: swaps the material its font is drawn with (e.g. the colours of a count down message).
/// </summary>
public class FontChanger : MonoBehaviour {
	public Material fontMaterial;

	public void UpdateFontMaterial (Material material)
	{
		fontMaterial = material;

		Renderer textRenderer = GetComponent<Renderer> ();
		if (textRenderer != null && material != null) {
			textRenderer.material = material;
		}
	}
}
