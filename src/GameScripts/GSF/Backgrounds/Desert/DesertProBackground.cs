/*
 * Reuses the desert background's camera setup and progress forwarding but replaces its layers. It
 * uses a RuinsLayerProBack back layer and different ruin colours, with the same sand and sandstorm
 * layers.
 */
using UnityEngine;
using PuzzleRush;

public class DesertProBackground : DesertBackground
{

    public DesertProBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera) {}

    protected override void _AddLayers()
    {
        // The back layer keeps the shared 0.3 parallax multiplier, while the middle and front
        // layers move at 0.5.
        _AddLayer(new RuinsLayerProBack(_camera, ColorUtil.FromHex(0x00c82446), ColorUtil.FromHex(0x00d72c53), 0, "BackgroundLandscape", _PARALLAX_MULTIPLIER_RUINS_BACK));
        _AddLayer(new RuinsLayerMiddle(_camera, ColorUtil.FromHex(0x007e163c), ColorUtil.FromHex(0x00670e2b), 2, "BackgroundLandscape", 0.5f));
        _AddLayer(new RuinsLayerFront(_camera, ColorUtil.FromHex(0x002e0405), ColorUtil.FromHex(0x002e0405), 4, "BackgroundLandscape", 0.5f));
        _AddLayer(new SandLayer("DESERT_SAND_BACKGROUND", _camera, "BackgroundLandscape", 1.0f));
        _AddLayer(new SandStormLayer("DESERT_SAND_STORM_BACK", ColorUtil.FromHex32(_SANDSTORM_COLOR), _camera, "BackgroundLandscape", 1.0f));
    }


}
