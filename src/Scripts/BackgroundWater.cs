/*
 * Builds a water backdrop: a gradient mesh under a new container, stretched to the camera's
 * visible width and coloured from bottom to top.
 */
using UnityEngine;

public class BackgroundWater : ICleanup {

    public readonly GameObject container;

    private Mesh _mesh;

    public BackgroundWater(Camera camera, float height, Color bottomColour, Color topColour) {
        container = new GameObject();
        container.name = "Water Container";
        GameObject gradient = Singleton<ResourceManager>.instance.InstantiateByName("BACKGROUND_GRADIENT", new Vector3(0f, height * 0.5f, 0f), container);
        gradient.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
        // The -90 degree turn makes local x the vertical axis, so x takes the height and y takes
        // the visible world width, orthographicSize * 2 * aspect (5 * 2 * 1.6 = 16).
        gradient.transform.localScale = new Vector3(height, camera.orthographicSize * 2f * camera.aspect, 1f);
        _mesh = gradient.GetComponent<MeshFilter>().mesh;
        MeshGradient meshGradient = new MeshGradient(_mesh);
        meshGradient.SetGradient(bottomColour, topColour);
    }

    public void Cleanup() {
        if (_mesh != null) {
            Object.Destroy(_mesh);
        }
    }
}
