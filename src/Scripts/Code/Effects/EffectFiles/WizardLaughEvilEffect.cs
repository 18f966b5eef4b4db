/*
 * Calls LaughEvil(false) on the injected wizard, then completes and finishes in the same call.
 * Clone returns a new instance whose wizard must be set again through SetWizard.
 */
using UnityEngine;

/// <summary>
/// Plays the wizard evil laugh animation.
/// </summary>
public class WizardLaughEvilEffect:AbstractEffect,IWizardInjectable
{

		private AbstractWizard _wizard;
	
		public WizardLaughEvilEffect () : base (false,"SELF")
		{
		}

		public void SetWizard(AbstractWizard wizard)
		{
			_wizard=wizard;
		}

		public override AbstractEffect Clone ()
		{
				return new WizardLaughEvilEffect();
		}

		protected override void _Start ()
		{
				_wizard.animationController.LaughEvil(false);
				_CompleteAndFinish();
		}



}
