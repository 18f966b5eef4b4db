/*
 * On roof entry, makes the injected wizard the winner when the data converts to the Intentional
 * witch curse sign value. It then reports the roof as finished with an argument of 0.
 */
using UnityEngine;

public class PuzzleRoofController : AbstractRoofController, IWizardInjectable {

	private Wizard _wizard;

	public PuzzleRoofController () : base (useBackgroundTimer : true, startAnimationAfterBackgroundTimer : false) {
	}

	public override void Enable (string prevStateName, object data) {
		base.Enable (prevStateName, data);

		bool usedWitchCurseSign = System.Convert.ToInt32(data) == ((int)BaskStateData.WitchCurseSign.Intentional);

		if (usedWitchCurseSign) {
			_wizard.SetWinner ();
		}

		_OnRoofFinish (0f);
	}

	public void SetWizard (AbstractWizard wizard) {
		_wizard = (Wizard)wizard;
	}
}
