/*
 * Draws a winner highlight layer through its own camera on top of lower-depth cameras, forwarding
 * the winner, camera, wizard and world id to that layer.
 */
using UnityEngine;

public class WinnerHighlightBackground : AbstractBackground, ICameraInjectable, IWorldIdInjectable, IWizardInjectable {

    private WinnerHighlightLayer _highlightLayer;

    public WinnerHighlightBackground(ZoomableCamera zoomableCamera) :
        base(zoomableCamera, "Background", "WinnerHighlightBackgroundCamera", "WinnerHighlightBackgroundContainer") {

        // Depth 7 draws after cameras of lower depth, and clearing only depth keeps their picture
        // underneath.
        _camera.depth = 7f;

        _camera.clearFlags = CameraClearFlags.Depth;
        _container.transform.position = new Vector3(0f, 0f, -100f);
    }

    /// <summary>
    /// Each forwarding method needs _highlightLayer, which exists only once _AddLayers has run.
    /// </summary>
    public void ShowWinner() {
        _highlightLayer.ShowWinner();
    }

    public void SetCamera(Camera camera) {
        _highlightLayer.SetCamera(camera);
    }

    public void SetWizard(AbstractWizard wizard) {
        _highlightLayer.SetWizard(wizard);
    }

    public void SetWorldId(int worldID) {
        _highlightLayer.SetWorldId(worldID);
    }

    protected override void _AddLayers() {
        _highlightLayer = new WinnerHighlightLayer(_camera, "Background", 0f);
        _AddLayer(_highlightLayer);
    }
}
