public interface IWizardAnimationControllerInjectable : IInjectable
{
    void SetWizardAnimationController(WizardAnimationController wizardAnimationController);
}
