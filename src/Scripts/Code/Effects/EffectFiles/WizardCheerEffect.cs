/*
 * With the wizard injected through SetWizard, triggers its cheer animation, then completes and
 * finishes at once without waiting for the animation.
 */
using UnityEngine;

public class WizardCheerEffect:AbstractEffect,IWizardInjectable
{
		private AbstractWizard _wizard;
	
		public WizardCheerEffect ():base()
		{
		}

		public void SetWizard(AbstractWizard wizard)
		{
			_wizard=wizard;
		}

		public override AbstractEffect Clone ()
		{
				return new WizardCheerEffect();
		}

		protected override void _Start ()
		{
				_wizard.animationController.Cheer();
				_CompleteAndFinish();
		}
}
