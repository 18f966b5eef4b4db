/// <summary>
/// Starts the injected animation controller's self-cast animation and keeps running until
/// spellCastSelf fires, then unhooks the handler and completes and finishes. _Cleanup unhooks the
/// handler if teardown comes first. The effect passes "SELF" to the base constructor as its target.
/// </summary>
public class WizardCastSelfAnimationEffect : AbstractEffect, IInjectable, IWizardAnimationControllerInjectable
{
	public WizardCastSelfAnimationEffect () : base (false, "SELF")
	{
	}
	protected override void _Cleanup()
	{
		if (_wizardAnimationController != null) {
			_wizardAnimationController.spellCastSelf -= _HandleSpellCastSelf;
		}
	}
	public override AbstractEffect Clone ()
	{
		return new WizardCastSelfAnimationEffect ();
	}
	public void SetWizardAnimationController (WizardAnimationController wizardAnimationController)
	{
		_wizardAnimationController = wizardAnimationController;
	}
	protected override void _Start ()
	{
		_wizardAnimationController.spellCastSelf += _HandleSpellCastSelf;
		_wizardAnimationController.CastSelf ();
	}
	protected void _HandleSpellCastSelf ()
	{
		_wizardAnimationController.spellCastSelf -= _HandleSpellCastSelf;
		_CompleteAndFinish ();
	}
	private WizardAnimationController _wizardAnimationController;
}
