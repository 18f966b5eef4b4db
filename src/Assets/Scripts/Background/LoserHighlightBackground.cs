/*
 * Forwards winner display and camera, wizard and world id injection to one LoserHighlightLayer
 * built on its own camera and container. The camera draws at depth 91 and clears only depth, so it
 * overlays the images of lower-depth cameras. The container sits at z -200.
 */
using UnityEngine;

public class LoserHighlightBackground : AbstractBackground, ICameraInjectable, IInjectable, IWizardInjectable, IWorldIdInjectable
{
	// Member.
	LoserHighlightLayer _loserHightlightLayer = null;


	public LoserHighlightBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Foreground", "LoserHighlightBackgroundCamera", "LoserHighlightBackgroundContainer")
	{
		// Set up camera.
		_camera.depth = 91.0f;
		_camera.clearFlags = CameraClearFlags.Depth;

		// Set up container.
		_container.transform.position = new Vector3(0.0f, 0.0f, -200.0f);
	}

	public void ShowWinner()
	{
		_loserHightlightLayer.ShowWinner();
	}

	public void SetCamera(Camera camera)
	{
		_loserHightlightLayer.SetCamera(camera);
	}

	public void SetWizard(AbstractWizard wizard)
	{
		_loserHightlightLayer.SetWizard(wizard);
	}

	public void SetWorldId(int worldID)
	{
		_loserHightlightLayer.SetWorldId(worldID);
	}

	protected override void _AddLayers()
	{
		_loserHightlightLayer = new LoserHighlightLayer(_camera, "Background", 0.0f);
		_AddLayer(_loserHightlightLayer);
	}
}
