/*
 * Places a leaf particle effect at the left edge of the camera's view with y and z zeroed. The
 * effect is parented to the layer container and rotated -90 degrees about z.
 */
using UnityEngine;

public class WindLayer : BackgroundLayer
{
	// Members.
	private Camera _camera;


	public WindLayer(string sortingLayer, Camera camera, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
	{
		_camera = camera;

		// Add leaf particles effect.
		Vector3 position = _camera.ViewportToWorldPoint(new Vector2(0.0f, 0.0f));
		position.y = 0.0f;
		position.z = 0.0f;
		GameObject leafParticles = Singleton<ResourceManager>.instance.InstantiateByName("LEAF_PARTICLES_1", position, _layerContainer);
		WBTools.SetLayerRecursively(leafParticles, _layerContainer.layer);
		leafParticles.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -90.0f));
	}
}
