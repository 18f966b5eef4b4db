public interface IEnemyWizardHUDInjectable : IInjectable
{
    void SetWizardHUD(AbstractWizardHUD wizardHUD);
}
