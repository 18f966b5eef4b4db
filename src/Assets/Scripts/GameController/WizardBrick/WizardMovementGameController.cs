/*
 * Gives a player wizard's target during play: a fixed x, and a y 4 units above the height model,
 * shifted down by the camera offset when that model exists.
 */
using UnityEngine;

public class WizardMovementGameController : AbstractWizardMovementGameController
{
	private const float _HEIGHT_OFFSET = 4f;
	private const float _DISTANCE_FROM_CENTRE = 5.5f;

	private DataModelFloat _heightModel;
	private DataModelFloat _cameraOffsetModel;

	private bool _singlePlayer;

	public WizardMovementGameController(GameObject wizardObject, DataModelFloat heightModel, DataModelFloat cameraOffsetModel, bool singlePlayer = false) : base(wizardObject)
	{
		_heightModel = heightModel;
		_cameraOffsetModel = cameraOffsetModel;

		_singlePlayer = singlePlayer;
		if (_singlePlayer)
		{
			_FlipWizardObject();
		}
	}

	protected override float _GetTargetY()
	{
		// Example: height 20 and offset 3 give 21; with no camera offset model the result is 24.
		return _heightModel.value + _HEIGHT_OFFSET - (_cameraOffsetModel != null ? _cameraOffsetModel.value : 0f);
	}

	protected override float _GetTargetX()
	{
		var side = _singlePlayer ? -11 : _DISTANCE_FROM_CENTRE;
		return side;
	}
}
