using System;

/// <summary>
/// Plays its effects each time the wizard's animator enters the named state (STARTLE, LAUGH, CHEER, ...).
/// </summary>
public class WizardStateEnterEffectTrigger : AbstractEffectTriggerListener, IWizardAnimationControllerInjectable, IInjectable
{
	private string _stateName;

	private WizardAnimationController _wizardAnimationController;

	public WizardStateEnterEffectTrigger(string stateNameIn, params AbstractEffect[] effectsIn) : base(effectsIn)
	{
		this._stateName = stateNameIn;
	}

	public override void Cleanup()
	{
		if (this._wizardAnimationController != null)
		{
			this._wizardAnimationController.stateEnter -= new Action<string>(this._HandleStateEnter);
		}
	}

	public void SetWizardAnimationController(WizardAnimationController wizardAnimationController)
	{
		this.Cleanup();
		this._wizardAnimationController = wizardAnimationController;
		this._wizardAnimationController.stateEnter += new Action<string>(this._HandleStateEnter);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new WizardStateEnterEffectTrigger(this._stateName, this._GetClonedEffects());
	}

	private void _HandleStateEnter(string stateName)
	{
		if (stateName == this._stateName)
		{
			this._Trigger();
		}
	}
}
