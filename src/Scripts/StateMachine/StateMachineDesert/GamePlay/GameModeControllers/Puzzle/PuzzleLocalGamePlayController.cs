/*
 * After each base update, measures the tower's farthest edge from x = 0 and stores twice that
 * distance as the tower width. It limits brick movement to that edge plus 1.5, but never less than
 * 7. For example, a tower from -3 to 5 gives width 10 and limit 7.
 */
using UnityEngine;

public class PuzzleLocalGamePlayController : LocalGamePlayController {

	private const int _MIN_MOVE_LIMIT = 7;
	private const float _EXTENT_MARGIN = 1.5f;
	
	public PuzzleLocalGamePlayController () : base(false) {
	}
	
	protected override void _Update () {
		base._Update ();

		Rect towerRect;

		_tower.GetTowerRect (out towerRect);

		float towerDistanceFromCenter = Mathf.Max (Mathf.Abs (towerRect.xMin), Mathf.Abs (towerRect.xMax));

		float towerWidth = towerDistanceFromCenter*2;

		_gameData.towerWidth.value = towerWidth;

		if (_brickControl != null) {
			_brickControl.SetBrickHorizontalMoveLimit (Mathf.Max(_MIN_MOVE_LIMIT, towerDistanceFromCenter + _EXTENT_MARGIN));
		}
	}
}
