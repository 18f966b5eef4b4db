/*
 * Draws a mist band along the bottom of this foreground camera's view and, each frame, lowers its
 * top edge to stay under the lowest tower. SetGameModel supplies the tower height model. Update
 * maps that height from the zoomable game camera into this camera's world space, picks a target
 * top and eases toward it. It then passes the band's corners to the MistLayer.
 */
using UnityEngine;

public class MistForeground : AbstractBackground, IGameModelInjectable
{
	// Constants
	private const int _MIST_HEIGHT_OFFSET = 8;
	private const float _MIST_SCREEN_PERCENT = 0.1f;
	private const float _MIST_HEIGHT_LERP_TIME = 1.5f;

	// Members.
	private MistLayer _mistLayer = null;
	private DataModelFloat _lowestTowerModel = null;
	/// <summary>
	/// Smoothed top-right corner of the mist. Its y starts at the 10% line set in the constructor.
	/// </summary>
	private Vector3 _topRight;

	public MistForeground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Foreground", "ForegroundCamera", "ForegroundContainer")
	{
		_camera.clearFlags = CameraClearFlags.Depth;
		_camera.depth = 90.0f;
		_topRight = _camera.ViewportToWorldPoint(new Vector3(1.0f, _MIST_SCREEN_PERCENT, _camera.nearClipPlane));
	}

	public void SetGameModel(GameModel gameModel)
	{
		_lowestTowerModel = gameModel.GetDataModel<DataModelFloat>("LOWEST_TOWER");
	}

	public override void Update()
	{
		// Stays float.MaxValue when there is no camera or model, which fails the check below, so
		// the mist top stays at the 10% line.
		float lowestTower = float.MaxValue;
		if(zoomableCamera != null && _lowestTowerModel != null)
		{
			// Eight units below the lowest tower, read through the game camera's viewport so its
			// zoom applies, then mapped into this camera's world space.
			Vector3 lowestTowerInViewport = zoomableCamera.camera.WorldToViewportPoint(new Vector3(0, _lowestTowerModel.value - _MIST_HEIGHT_OFFSET, 0));
			lowestTower = _camera.ViewportToWorldPoint(lowestTowerInViewport).y;
		}

		Vector3 bottomLeft = _camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, _camera.nearClipPlane));

		Vector3 topRight = _camera.ViewportToWorldPoint(new Vector3(1.0f, _MIST_SCREEN_PERCENT, _camera.nearClipPlane));

		float realHeight = topRight.y;
		// Only a tower line between the screen bottom and the 10% line pulls the mist down. E.g.
		// with bottom -5 and the 10% line at -4, a tower at -4.5 gives -4.5, but a tower at -6
		// leaves -4.
		if (realHeight > lowestTower && lowestTower > bottomLeft.y)
		{
			realHeight = lowestTower;
		}

		// Moves 1.5 × deltaTime of the remaining gap each frame, which is 2.5% per frame at 60
		// fps.
		_topRight.y = Mathf.Lerp(_topRight.y, realHeight, _MIST_HEIGHT_LERP_TIME * Time.deltaTime);
		_topRight.x = topRight.x;

		_mistLayer.UpdateSizeAndPosition(bottomLeft, _topRight);

		base.Update();
	}

	protected override void _AddLayers()
	{
		_mistLayer = new MistLayer("Magic", 1.0f, new Color(227.0f / 255.0f, 214.0f / 255.0f, 246.0f / 255.0f));
		_AddLayer(_mistLayer);
	}
}
