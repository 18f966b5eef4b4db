/*
 * Positions an enemy wizard for the base game controller: the target X is the fixed offset given
 * at construction, and the target Y sits 4 units above the highest tower's value.
 */
using UnityEngine;

public class EnemyWizardMovementGameController : AbstractWizardMovementGameController
{
	private const float _HEIGHT_OFFSET = 4f;
	private const float _DISTANCE_FROM_CENTRE = -7f;

	private DataModelFloat _highestTower;

	private float _xOffset;

	public EnemyWizardMovementGameController(GameObject wizardObject, DataModelFloat highestTower, float xOffset) : base(wizardObject)
	{
		_xOffset = xOffset;
		_highestTower = highestTower;
	}

	protected override float _GetTargetY()
	{
		// Example: a highest tower of 10 gives a target Y of 14.
		float y = _highestTower.value + _HEIGHT_OFFSET;
		return y;
	}

	protected override float _GetTargetX()
	{
		float x = _xOffset;
		return x;
	}
}
