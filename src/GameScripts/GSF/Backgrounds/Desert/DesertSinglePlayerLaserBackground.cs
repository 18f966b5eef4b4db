/*
 * Supplies the single-player laser layer and adds a way to pass the gameplay controller through to
 * it.
 */
using UnityEngine;

using PuzzleRush;

internal class DesertSinglePlayerLaserBackground : DesertLaserBackground, IGamePlayControllerInjectable
{
    public DesertSinglePlayerLaserBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera)
    {

    }

    /// <summary>
    /// The as-cast relies on _AddLayers having stored a PuzzleSinglePlayerLaserLayer; any other
    /// type would give null and throw.
    /// </summary>
    public void SetGamePlayController(AbstractGamePlayController gamePlayController)
    {
        (_laserLayer as PuzzleSinglePlayerLaserLayer).SetGamePlayController(gamePlayController);
    }

    protected override void _AddLayers()
    {
        _laserLayer = new PuzzleSinglePlayerLaserLayer(_camera, "BackgroundLandscapeFront", 1.0f);
        _AddLayer(_laserLayer);
    }
}
