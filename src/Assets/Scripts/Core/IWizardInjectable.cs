public interface IWizardInjectable : IInjectable
{
    void SetWizard(AbstractWizard wizard);
}
