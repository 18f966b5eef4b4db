/*
 * Builds a background from a vertical colour gradient mesh and a tinted overlay sprite, both
 * parented to the layer container. The constructor places and sizes the overlay from the camera's
 * viewport. Update forwards to the gradient, and ChangeColours retints both parts. Cleanup
 * destroys the overlay before handing the gradient and the base container their own cleanup.
 */
using UnityEngine;

public class GradientLayer : BackgroundLayer {

	private const float _OVERLAY_YPOS_PERCENTAGE = 0.65f;

	private BackgroundGradient _backgroundGradient;
	private GameObject _overlay;
	private Camera _camera;

	public GradientLayer(Camera camera, Color topColour, Color bottomColour, Color overlayColour) : base("BackgroundGradient") {

		_camera = camera;

		_backgroundGradient = new BackgroundGradient(camera, _layerContainer, topColour, bottomColour);
		_overlay = Singleton<ResourceManager>.instance.InstantiateByName("OVERLAY_GRADIENT", Vector3.zero, _layerContainer);

		SpriteRenderer overlayRenderer = _overlay.GetComponent<SpriteRenderer>();

		// The overlay is centred horizontally at 65% of the viewport height. With no depth given,
		// ViewportToWorldPoint returns the camera's own z, so z is replaced with 1.
		Vector3 overlayPosition = camera.ViewportToWorldPoint(new Vector3(0.5f, _OVERLAY_YPOS_PERCENTAGE));
		overlayPosition.z = 1;
		_overlay.transform.position = overlayPosition;
		
		Vector3 worldSpace = _camera.ViewportToWorldPoint(new Vector3(1, 1));
		
		// Width is the world x of the viewport's right edge times 13. For example, a centred
		// camera whose right edge sits at x 5 gives the overlay an x scale of 65.
		_overlay.transform.localScale = new Vector3(worldSpace.x * 6.5f * 2, 2, 1);

		overlayRenderer.color = overlayColour;

		AddGameObject(_backgroundGradient.meshObject);
		AddGameObject(_overlay);

	}

	override public void Cleanup() {
		GameObject.Destroy(_overlay);
		_backgroundGradient.Cleanup();
		base.Cleanup();
	}

	public void ChangeColours(Color topColour, Color bottomColour, Color overlayColour) {
		_backgroundGradient.ChangeColours(topColour, bottomColour);
		_overlay.GetComponent<SpriteRenderer>().color = overlayColour;
	}

	override public void Update() {
		_backgroundGradient.Update();
	}
}
