/*
 * Calls LaughHard(false) on the injected wizard and completes and finishes immediately. Clone
 * yields a new instance without a wizard, so SetWizard must run again before it starts.
 */
using UnityEngine;

/// <summary>
/// Plays the heavy laugh animation on the wizard.
/// </summary>
public class WizardLaughHardEffect:AbstractEffect,IWizardInjectable
{

		private AbstractWizard _wizard;
	
		public WizardLaughHardEffect () : base (false,"SELF")
		{
		}

		public void SetWizard(AbstractWizard wizard)
		{
			_wizard=wizard;
		}

		public override AbstractEffect Clone ()
		{
				return new WizardLaughHardEffect();
		}

		protected override void _Start ()
		{
				_wizard.animationController.LaughHard(false);
				_CompleteAndFinish();
		}

}
