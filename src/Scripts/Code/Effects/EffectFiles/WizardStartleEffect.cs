/*
 * Passes the force flag from the constructor to the injected wizard's Startle and completes at
 * once. Clone keeps the same flag, but the wizard must be injected again.
 */
using UnityEngine;

//Plays the wizard startle animation.
public class WizardStartleEffect:AbstractEffect,IWizardInjectable
{
	private AbstractWizard _wizard;
	private bool _force;
	
	public WizardStartleEffect (bool force) : base()
	{
			_force=force;
	}

	public void SetWizard(AbstractWizard wizard)
	{
		_wizard=wizard;
	}

	public override AbstractEffect Clone ()
	{
			return new WizardStartleEffect(_force);
	}

	protected override void _Start ()
	{
			_wizard.animationController.Startle(_force);
			_CompleteAndFinish();
	}
}
