/*
 * Needs SetWizard first. It flips the wizard through its movement controller, then completes and
 * finishes in the same call.
 */
using UnityEngine;

/// <summary>
/// Flips the wizard
/// </summary>
public class WizardFlipEffect:AbstractEffect,IWizardInjectable
{
		private AbstractWizard _wizard;
	
		public WizardFlipEffect () : base()
		{
		}

		public void SetWizard(AbstractWizard wizard)
		{
			_wizard=wizard;
		}

		protected override void _Start ()
		{
				_wizard.movementController.Flip();
				
				_CompleteAndFinish();
		}
}
