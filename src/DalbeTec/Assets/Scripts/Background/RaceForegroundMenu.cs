/*
 * Foreground for the race menu. It uses the same depth-90, depth-only camera as the race
 * foreground but holds only the non-pro water layer.
 */
using UnityEngine;

public class RaceForegroundMenu : AbstractBackground
{
	public RaceForegroundMenu(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Foreground", "ForegroundCamera", "ForegroundContainer")
	{
		_camera.clearFlags = CameraClearFlags.Depth;
		_camera.depth = 90.0f;
	}

	protected override void _AddLayers()
	{
		// Bottom of screen
		_AddLayer(new WaterLayer(false, "Wind", _camera, 1.0f));
	}
}
