/*
 * Hosts the single-player finish line and a pace line on a depth-5 camera that clears only depth.
 * It passes game model injection to any layer implementing IGameModelInjectable and forwards
 * animation and removal commands.
 */
using UnityEngine;

using PuzzleRush;

public class FinishLineSingleBackground : AbstractBackground, IGameModelInjectable
{
    private FinishLineLayerSingle _finishLineLayer;
    private PaceLineLayer _paceLineLayer;

    public FinishLineSingleBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "FinishLine", "FinishLineCamera", "FinishLineContainer")
    {
        _camera.clearFlags      = CameraClearFlags.Depth;
        _camera.depth           = 5.0f;
    }

    /// <summary>
    /// The single-player finish line stays hidden after SetGameModel, so this call is what shows
    /// it.
    /// </summary>
    public void AnimateIn(bool instant = false)
    {
        _finishLineLayer.AnimateIn(instant);
    }

    public void SetGameModel(GameModel gameModel)
    {
        foreach (var layer in _layers)
        {
            if (layer is IGameModelInjectable)
            {
                (layer as IGameModelInjectable).SetGameModel(gameModel);
            }
        }
    }

    public void RemoveFinishLine()
    {
        _finishLineLayer.RemoveFinishLine();
    }

    public void CutFinishLine()
    {
        _finishLineLayer.CutFinishLine();
    }

    public void RemovePaceLine()
    {
        _paceLineLayer.RemovePaceLine();
    }

    protected override void _AddLayers()
    {
        // Both layers share the Default sorting layer and a parallax multiplier of 1.
        _finishLineLayer = new FinishLineLayerSingle("Default", _camera, 1.0f);
        _AddLayer(_finishLineLayer);

        _paceLineLayer = new PaceLineLayer("Default", _camera, 1.0f);
        _AddLayer(_paceLineLayer);
    }
}
