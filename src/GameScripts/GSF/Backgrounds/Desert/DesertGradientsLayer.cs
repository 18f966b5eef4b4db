/*
 * Instantiates one gradients sprite from a resource name and stretches it horizontally to the
 * camera's world width.
 */
using UnityEngine;

using PuzzleRush;

public class DesertGradientsLayer : BackgroundLayer
{

    public DesertGradientsLayer(Camera camera, string sortingLayerIn, float parallaxMultiplierIn = 1.0f, string resource = "DESERT_BACKGROUND_GRADIENTS") : base(sortingLayerIn, parallaxMultiplierIn)
    {
        GameObject laserHints = Singleton<ResourceManager>.instance.InstantiateByName(resource);
        AddGameObject(laserHints);

        Vector3 bl = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
        Vector3 br = camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.0f));
        // For an orthographic camera with size 5 and aspect 2, the bottom corners are 20 units
        // apart, so the x scale becomes 20.
        laserHints.transform.localScale = new Vector3(br.x - bl.x, 1.0f, 1.0f);
    }
}
