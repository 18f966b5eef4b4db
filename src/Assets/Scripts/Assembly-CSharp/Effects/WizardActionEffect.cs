/// <summary>
/// Triggers the injected wizard's action animation and completes immediately. A wizard must be
/// injected before the effect starts.
/// </summary>
public class WizardActionEffect : AbstractEffect, IInjectable, IWizardInjectable
{
	
	public WizardActionEffect () : base (false, null)
	{
	}
	public void SetWizard (AbstractWizard wizard)
	{
		_wizard = wizard;
	}
	public override AbstractEffect Clone ()
	{
		return new WizardActionEffect ();
	}
	protected override void _Start ()
	{
		_wizard.animationController.DoAction ();
		
		_CompleteAndFinish ();
	}
	private AbstractWizard _wizard;
}
