/*
 * Hosts a finish line layer on its own depth-5 camera that clears only depth. It relays game model
 * injection and finish-line commands to that layer.
 */
using UnityEngine;

using PuzzleRush;

public class FinishLineBackground : AbstractBackground, IGameModelInjectable
{
    private FinishLineLayer _finishLineLayer;

    public FinishLineBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "FinishLine", "FinishLineCamera", "FinishLineContainer")
    {
        _camera.clearFlags = CameraClearFlags.Depth;
        _camera.depth = 5.0f;
    }

    public override void Update()
    {
        base.Update();
    }

    public void SetGameModel(GameModel gameModel)
    {
        // The model goes to every layer implementing IGameModelInjectable, which includes the
        // FinishLineLayer added here.
        foreach (var layer in _layers)
        {
            if (layer is IGameModelInjectable)
            {
                (layer as IGameModelInjectable).SetGameModel(gameModel);
            }
        }
    }

    /// <summary>
    /// These commands need _AddLayers to have created _finishLineLayer.
    /// </summary>
    public void RemoveFinishLine()
    {
        _finishLineLayer.RemoveFinishLine();
    }

    public void CutFinishLine()
    {
        _finishLineLayer.CutFinishLine();
    }

    protected override void _AddLayers()
    {
        _finishLineLayer = new FinishLineLayer("Default", _camera, 1.0f);
        _AddLayer(_finishLineLayer);
    }
}
