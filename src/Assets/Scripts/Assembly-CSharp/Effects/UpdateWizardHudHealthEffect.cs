/// <summary>
/// Refreshes the injected wizard's HUD health view for the injected user, and skips the refresh
/// when the wizard, its HUD or its health view is missing. The effect completes at once in every
/// case.
/// </summary>
public class UpdateWizardHudHealthEffect : AbstractEffect, IInjectable, IUserInjectable, IWizardInjectable
{
	public UpdateWizardHudHealthEffect () : base (false, null)
	{
	}
	public void SetWizard (AbstractWizard wizard)
	{
		_wizard = wizard;
	}
	public override AbstractEffect Clone ()
	{
		return new UpdateWizardHudHealthEffect ();
	}
	public void SetUser (IUser user)
	{
		_user = user;
	}
	protected override void _Start ()
	{
		if (_wizard != null && _wizard.wizardHUD != null && _wizard.wizardHUD.healthView != null) {
			_wizard.wizardHUD.healthView.SetUser (_user);
			_wizard.wizardHUD.healthView.UpdateView ();
		}
		_CompleteAndFinish();
	}
	private AbstractWizard _wizard;
	private IUser _user;
}
