/*
 * Starts the laugh with false and completes and finishes at once, so nothing waits on the
 * animation. Clone gives a new instance with no wizard, to be injected again.
 */
using UnityEngine;

/// <summary>
/// Plays the wizard laugh animation.
/// </summary>
public class WizardLaughEffect:AbstractEffect,IWizardInjectable
{

		private AbstractWizard _wizard;
	
		public WizardLaughEffect () : base(false,"SELF")
		{
		}

		public void SetWizard(AbstractWizard wizard)
		{
			_wizard=wizard;
		}

		public override AbstractEffect Clone ()
		{
				return new WizardLaughEffect();
		}

		protected override void _Start ()
		{
				_wizard.animationController.Laugh(false);
				_CompleteAndFinish();
		}



}
