/*
 * Builds the state set for a player wizard. One WizardMovementGameController serves the INTRO,
 * GAME, FINISH and ROOF states, and a WizardMovementBaskController serves BASK. Both share the
 * same object, models and animation controller.
 */
using UnityEngine;
using DG.Tweening;

public class WizardMovementController : AbstractWizardMovementController
{
	private WizardAnimationController _animationController;

	private WizardMovementBaskController _wizardMovementBaskController;

	public WizardMovementController(GameObject wizardObject, DataModelFloat heightModel, DataModelFloat cameraOffsetModel, WizardAnimationController animationController, bool singlePlayer = false, bool allowWizardMoveDownInBask = true) : base(wizardObject)
	{
		_animationController = animationController;

		AddStateController(new string[]
		{
			"INTRO",
			"GAME",
			"FINISH",
			"ROOF"
		}, new WizardMovementGameController(wizardObject, heightModel, cameraOffsetModel, singlePlayer));

		// The bask constructor takes allowWizardMoveDownInBask before singlePlayer, the reverse of
		// this constructor's order.
		_wizardMovementBaskController = new WizardMovementBaskController(wizardObject, heightModel, cameraOffsetModel, _animationController, allowWizardMoveDownInBask, singlePlayer);
		AddStateController("BASK", _wizardMovementBaskController);
	}

	public void SetWizardWon()
	{
		_wizardMovementBaskController.SetWizardWon();
	}
}
