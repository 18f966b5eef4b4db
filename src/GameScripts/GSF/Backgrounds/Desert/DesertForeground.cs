/*
 * Sets up a foreground camera at depth 90, far above the background cameras at depths 1 to 5. It
 * clears only depth and carries foreground sand and sandstorm layers on the
 * BackgroundLandscapeFront sorting layer.
 */
using UnityEngine;

using PuzzleRush;

public class DesertForeground : AbstractBackground
{
    private const uint _COLOR = 0xE9AA5D5E;

    public DesertForeground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Foreground", "ForegroundCamera", "ForegroundContainer")
    {
        _camera.clearFlags = CameraClearFlags.Depth;
        _camera.depth = 90.0f;
    }

    protected override void _AddLayers()
    {
        _AddLayer(new SandLayer("DESERT_SAND_FOREGROUND", _camera, "BackgroundLandscapeFront", 1.0f));
        _AddLayer(new SandStormLayer("DESERT_SAND_STORM_FRONT", ColorUtil.FromHex32(_COLOR), _camera, "BackgroundLandscapeFront", 1.0f));
    }   
}
