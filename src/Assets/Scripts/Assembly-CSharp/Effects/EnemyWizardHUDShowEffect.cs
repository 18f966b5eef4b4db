/// <summary>
/// Shows the injected enemy wizard HUD, either instantly or animated according to the constructor
/// flag, then completes at once without waiting. If no HUD was injected, it only completes.
/// </summary>
public class EnemyWizardHUDShowEffect : AbstractEffect, IEnemyWizardHUDInjectable, IInjectable
{
	public EnemyWizardHUDShowEffect (bool instant = false) : base (false, null)
	{
		_instant = instant;
	}
	public void SetWizardHUD (AbstractWizardHUD wizardHUD)
	{
		_wizardHUD = wizardHUD;
	}
	public override AbstractEffect Clone ()
	{
		return new EnemyWizardHUDShowEffect (_instant);
	}
	protected override void _Start()
	{
		if (_wizardHUD != null) {
			_wizardHUD.Show (_instant);
		}

		_CompleteAndFinish();
	}
	private AbstractWizardHUD _wizardHUD;
	private bool _instant;
}
