/*
 * Wraps a DesertBackgroundGradient in a layer so it can be added to a background, forwarding
 * progress, update and cleanup to it.
 */
using UnityEngine;

using PuzzleRush;

public class DesertGradientLayer : BackgroundLayer
{
    public float progress;

    private DesertBackgroundGradient _backgroundGradient;

    public DesertGradientLayer (Camera camera, uint bottomColor = 0xF4E6B1, uint topColor = 0xFCDB90) : base ("BackgroundGradient", 1.0f)
    {
        _backgroundGradient = new DesertBackgroundGradient(camera, _layerContainer, bottomColor, topColor);
        AddGameObject(_backgroundGradient.meshObject);
    }

    public override void Cleanup()
    {
        _backgroundGradient.Cleanup();
        base.Cleanup();
    }

    /// <summary>
    /// base.Update is not called, so this layer never gets a parallax offset; the gradient follows
    /// the camera by itself.
    /// </summary>
    public override void Update()
    {
        _backgroundGradient.progress = progress;
        _backgroundGradient.Update();
    }
}
