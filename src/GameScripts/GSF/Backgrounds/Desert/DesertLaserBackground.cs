/*
 * Provides a depth-4 background camera whose laser layer is created by a subclass's _AddLayers.
 * AnimateIn and SetGamePlayRule only forward to that layer, so _AddLayers must have run before
 * they are called.
 */
using UnityEngine;

using PuzzleRush;

public class DesertLaserBackground : AbstractBackground, IGamePlayRuleInjectable
{
    protected PuzzleLaserLayer _laserLayer;

    public DesertLaserBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Background", "DesertLaserBackgroundCamera", "DesertLaserBackgroundContainer")
    {
        _camera.depth                      = 4.0f;
        _camera.clearFlags                 = CameraClearFlags.Depth;
        _container.transform.position      = new Vector3(0.0f, 0.0f, 200.0f);
    }

    public void AnimateIn(bool instant = false)
    {
        _laserLayer.AnimateIn(instant);        
    }

    public void SetGamePlayRule(AbstractGamePlayRule gamePlayRule)
    {
        _laserLayer.SetGamePlayRule(gamePlayRule);
    }
}
