/*
 * Supplies the multiplayer laser layer, on the BackgroundLandscapeFront sorting layer, to the
 * shared laser background.
 */
using UnityEngine;

using PuzzleRush;

public class DesertMultiplayerLaserBackground : DesertLaserBackground, IGamePlayRuleInjectable 
{
    public DesertMultiplayerLaserBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera)
    {

    }

    protected override void _AddLayers()
    {
        _laserLayer = new PuzzleMultiplayerLaserLayer(_camera, "BackgroundLandscapeFront", 1.0f);
        _AddLayer(_laserLayer);
    }
}
