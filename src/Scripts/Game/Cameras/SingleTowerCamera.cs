using UnityEngine;

/**
 * SingleTowerCamera - follows the height of one tower: it shows a fixed height and scrolls up once
 * the tower grows past the part of the screen a tower may fill (Settings.game.maxTowerInScreen).
 */
public class SingleTowerCamera : AbstractTowerCamera {

	private float _minHeight;

	public SingleTowerCamera(float minHeight) {
		_minHeight = minHeight;
	}

	protected override void _GetTargetBounds(out float targetTop, out float targetBottom) {
		float maxTowerInScreen = Settings.game.maxTowerInScreen;

		// Same reference the brick spawn height uses, so the falling brick stays in view
		float towerTop = Mathf.Max(maxTowerInScreen + minBottom, _towerHeight);

		targetBottom = Mathf.Max(minBottom, towerTop - maxTowerInScreen);
		targetTop = targetBottom + _minHeight;
	}
}
