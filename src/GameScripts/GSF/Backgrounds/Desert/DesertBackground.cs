/*
 * Sets up a background camera at depth 2 that clears only depth, so it draws over lower-depth
 * cameras without erasing their colour. The camera gets three ruin layers plus sand and sandstorm
 * layers. Each frame, the background's progress is copied into the ruin layers before the base
 * update runs.
 */
using UnityEngine;
using PuzzleRush;

public class DesertBackground : AbstractBackground
{
    protected const float _PARALLAX_MULTIPLIER_RUINS_BACK = 0.3f;
    protected const float _PARALLAX_MULTIPLIER_RUINS_FRONT = 0.5f;
    protected const uint  _SANDSTORM_COLOR = 0x9b864460;

    public DesertBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Background", "DesertBackgroundCamera", "DesertBackgroundContainer")
    {
        _camera.depth = 2.0f;
        _camera.clearFlags = CameraClearFlags.Depth;
        _container.transform.position = new Vector3(0.0f, 0.0f, 400.0f);
    }

    public override void Update()
    {
        // Progress goes only to layers that are RuinsLayer instances; other layers never see it.
        // It is assigned before base.Update, so this frame's base update already works with the
        // new value.
        foreach (var layer in _layers)
        {
            if (layer is RuinsLayer)
            {
                (layer as RuinsLayer).progress = progress;
            }
        }
        
        base.Update();
    }

    protected override void _AddLayers()
    {
        _AddLayer(new RuinsLayersBack(_camera, ColorUtil.FromHex(0x00f4d9b0), ColorUtil.FromHex(0x00f7e0be), 0, "BackgroundLandscape", _PARALLAX_MULTIPLIER_RUINS_BACK));
        _AddLayer(new RuinsLayerMiddle(_camera, ColorUtil.FromHex(0x00e0ac92), ColorUtil.FromHex(0x00d69883), 2, "BackgroundLandscape", 0.5f));
        _AddLayer(new RuinsLayerFront(_camera, ColorUtil.FromHex(0x00c47464), ColorUtil.FromHex(0x00c47464), 4, "BackgroundLandscape", 0.5f));
        _AddLayer(new SandLayer("DESERT_SAND_BACKGROUND", _camera, "BackgroundLandscape", 1.0f));
        _AddLayer(new SandStormLayer("DESERT_SAND_STORM_BACK", ColorUtil.FromHex32(_SANDSTORM_COLOR), _camera, "BackgroundLandscape", 1.0f));
    }

}
