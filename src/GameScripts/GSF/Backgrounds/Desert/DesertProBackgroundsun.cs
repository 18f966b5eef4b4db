/*
 * Sets up a depth-1 sun background with the same camera and container names as the standard sun
 * background. It uses other gradient colours, the DESERT_BACKGROUND_PRO_GRADIENTS resource and a
 * SunProLayer.
 */
using UnityEngine;

using PuzzleRush;

public class DesertProBackgroundSun : AbstractBackground
{
    private const float _PARALLAX_MULTIPLIER_RUINS_BACK = 0.3f;
    private const float _PARALLAX_MULTIPLIER_RUINS_FRONT = 0.5f;

    private SunProLayer _sunLayer;
    private DesertGradientLayer _gradient;

    public DesertProBackgroundSun(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Background", "BackgroundCamera", "BackgroundContainerSun")
    {
        _camera.depth = 1.0f;
        _camera.clearFlags = CameraClearFlags.Depth;
        _container.transform.position = new Vector3(0.0f, 0.0f, 500.0f);
    }

    protected override void _AddLayers()
    {

        _gradient = new DesertGradientLayer(_camera, 0x00ab054c, 0x00b84442);
        _AddLayer(_gradient);
        // Zero parallax keeps the gradients and sun layers at a fixed height while the camera
        // moves.
        _AddLayer(new DesertGradientsLayer(_camera, "BackgroundLandscape", 0.0f, "DESERT_BACKGROUND_PRO_GRADIENTS"));
        _sunLayer = new SunProLayer(_camera, "BackgroundLandscape", 0.0f);
        _AddLayer(_sunLayer);
    }
}
