/*
 * Places a falling brick automatically. Apply fixes every drop speed at 60, petrifies the brick,
 * shifts it sideways to a random x over the tower with no kickback, and completes at once.
 * SetTower and SetBrickControl must run first, and the move limit is read when the control is
 * injected.
 */
using UnityEngine;

public class AutoBuildBrickModifier : AbstractBrickModifier, IBrickControlInjectable, ITowerInjectable {
	private const float						_DROP_SPEED				= 60;
	private const float						_MOVE_RANGE				= 4;
	private const float						_SAFE_RANGE				= 6;

	private BrickControl					_brickControl;
	private Tower							_tower;
	private float							_brickMoveLimit;

	public AutoBuildBrickModifier() : base() {
		
	}
	
	public override void Apply() {
		Rect towerRect;
		bool towerRectValid = _tower.GetTowerRect(out towerRect, 3f, false);
		
		_brickControl.minBrickSpeed = _DROP_SPEED;
		_brickControl.maxBrickSpeed = _DROP_SPEED;
		_brickControl.maxBrickDropSpeed = _DROP_SPEED;

		_brick.ApplyModifier(new PetrifyBrickModifier(false, true));

		float minX = 0;
		float maxX = 0;

		// Example: a tower from x -8 to 3 with move limit 5 gives -6..3 from the safe range, then
		// -5..3 after the limit. With no valid tower rect the target is x 0.
		if(towerRectValid) {
			minX = Mathf.Max(-_SAFE_RANGE, towerRect.xMin);
			maxX = Mathf.Min(_SAFE_RANGE, towerRect.xMax);

			if(maxX < minX) {
				maxX = minX;
			}

			if(minX > maxX) {
				maxX = minX;
			}

			maxX = Mathf.Min(_brickMoveLimit, maxX);
			minX = Mathf.Min(_brickMoveLimit, minX);

			maxX = Mathf.Max(-_brickMoveLimit, maxX);
			minX = Mathf.Max(-_brickMoveLimit, minX);
		}

		_brick.brickMovementController.Move(new Vector3(-_brick.x + Random.Range(minX, maxX), 0), BrickMovementController.KICKBACK_NONE);

		_OnComplete();
	}

	public void SetBrickControl(BrickControl brickControl) {
		_brickControl = brickControl;
		_brickMoveLimit = brickControl.brickHorizontalMoveLimit;
	}

	public void SetTower(Tower tower) {
		_tower = tower;
	}

	public override AbstractBrickModifier Clone() {
		return new AutoBuildBrickModifier();
	}
}
