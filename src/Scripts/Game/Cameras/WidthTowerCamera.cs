using UnityEngine;

/**
 * WidthTowerCamera - stays on the floor and zooms out so the whole width of the tower and the
 * target height (puzzle laser line) stay in view.
 */
public class WidthTowerCamera : AbstractTowerCamera {

	private const float _MIN_HEIGHT = 41.53846f;
	private const float _MIN_WIDTH = 10f;
	private const float _WIDTH_MARGIN = 4f;
	private const float _TARGET_HEIGHT_MARGIN = 12f;

	private DataModelFloat _towerWidthModel;
	private DataModelFloat _targetHeightModel;

	public WidthTowerCamera() {
	}

	protected override void _OnGameModelSet() {
		_towerWidthModel = null;
		_targetHeightModel = null;

		if(_gameModel == null) {
			return;
		}

		if(_gameModel.ContainsDataModel("TOWER_WIDTH")) {
			_towerWidthModel = _gameModel.GetDataModel<DataModelFloat>("TOWER_WIDTH");
		}

		if(_gameModel.ContainsDataModel("TARGET_HEIGHT")) {
			_targetHeightModel = _gameModel.GetDataModel<DataModelFloat>("TARGET_HEIGHT");
		}
	}

	protected override void _GetTargetBounds(out float targetTop, out float targetBottom) {
		targetBottom = minBottom;

		float height = _MIN_HEIGHT;

		if(_targetHeightModel != null) {
			height = Mathf.Max(height, _targetHeightModel.value - minBottom + _TARGET_HEIGHT_MARGIN);
		}

		height = Mathf.Max(height, _towerHeight - minBottom + _TARGET_HEIGHT_MARGIN);

		float width = _MIN_WIDTH;
		if(_towerWidthModel != null) {
			width = Mathf.Max(width, _towerWidthModel.value);
		}

		float aspect = _zoomableCamera != null ? _zoomableCamera.camera.aspect : 0f;
		if(aspect > 0f) {
			height = Mathf.Max(height, (width + _WIDTH_MARGIN) / aspect);
		}

		targetTop = targetBottom + height;
	}
}
