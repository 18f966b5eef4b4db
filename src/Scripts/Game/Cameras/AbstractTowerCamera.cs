using UnityEngine;

/**
 * AbstractTowerCamera - keeps the ZoomableCamera of a game on its tower.
 * top, bottom and minBottom are tower space: the game world moved by the CAMERA_OFFSET model
 * (a positive offset moves the view down the world, so the tower rises on screen).
 */
public abstract class AbstractTowerCamera {

	protected const float _LERP_SPEED = 1.5f; // per second

	protected ZoomableCamera _zoomableCamera;
	protected GameModel _gameModel;
	protected DataModelFloat _cameraOffsetModel;
	protected DataModelFloat _towerHeightModel;

	public float top {
		get;
		protected set;
	}

	public float bottom {
		get;
		protected set;
	}

	public float minBottom {
		get;
		private set;
	}

	protected float _cameraOffset {
		get {
			return _cameraOffsetModel != null ? _cameraOffsetModel.value : 0f;
		}
	}

	protected float _towerHeight {
		get {
			return _towerHeightModel != null ? _towerHeightModel.value : 0f;
		}
	}

	public void SetZoomableCamera(ZoomableCamera zoomableCamera) {
		_zoomableCamera = zoomableCamera;
		_JumpToTarget();
	}

	public void SetGameModel(GameModel gameModel) {
		_gameModel = gameModel;
		_towerHeightModel = null;

		if(_gameModel != null && _gameModel.ContainsDataModel("TOWER_HEIGHT")) {
			_towerHeightModel = _gameModel.GetDataModel<DataModelFloat>("TOWER_HEIGHT");
		}

		_OnGameModelSet();
		_JumpToTarget();
	}

	public void SetMinBottom(float minBottomIn) {
		minBottom = minBottomIn;
		_JumpToTarget();
	}

	public void SetCameraOffset(DataModelFloat cameraOffsetModel) {
		_cameraOffsetModel = cameraOffsetModel;
		_JumpToTarget();
	}

	public void Update() {
		if(_zoomableCamera == null) {
			return;
		}

		float targetTop, targetBottom;
		_GetTargetBounds(out targetTop, out targetBottom);

		float t = Mathf.Min(1f, Time.deltaTime * _LERP_SPEED);
		bottom = Mathf.Lerp(bottom, targetBottom, t);
		top = Mathf.Lerp(top, targetTop, t);

		_Apply();
	}

	// The view the camera moves to, in tower space.
	protected abstract void _GetTargetBounds(out float targetTop, out float targetBottom);

	protected virtual void _OnGameModelSet() {
	}

	// Places the camera on its target at once (set-up, before the game starts).
	protected void _JumpToTarget() {
		if(_zoomableCamera == null) {
			return;
		}

		float targetTop, targetBottom;
		_GetTargetBounds(out targetTop, out targetBottom);
		top = targetTop;
		bottom = targetBottom;

		_Apply();
	}

	private void _Apply() {
		float offset = _cameraOffset;
		_zoomableCamera.SetVerticalBounds(top - offset, bottom - offset);
	}
}
