/*
 * Builds the HUD views for one wizard from its GameModel and registers itself on the wizard. Rank
 * and health views exist only when their data models do, and the light spell view is always
 * created. The dark spell view exists only with SPELL_DARK; otherwise its container is hidden.
 * Update and Hide forward to whichever views exist, and SetControllerId swaps the spell button
 * indicator animations to match the controlling device.
 */
using UnityEngine;
using InControl;

public class WizardHUD : AbstractWizardHUD, ICleanup, IUpdatable
{
    public WizardSpellView spellView;
    public WizardSpellView spellViewDark;
    public WizardHealthView healthView;
    public WizardRankView rankView;

    private AbstractWizard _wizard;
    private string _controllerId;
    private GameObject _bottomHUDContainer;
    private GameObject _spellContainer;
    private GameObject _spellContainerDark;

    public WizardHUD(AbstractWizard wizard, GameModel gameModel, bool instantUpdate = false)
    {
        _wizard = wizard;
        _wizard.wizardHUD = this;

        _bottomHUDContainer = _wizard.FindChildByName("BottomHUDContainer");

        if (gameModel.ContainsDataModel("RANK"))
        {
            // The rank view is attached to the same BottomHUDContainer as the health view.
            rankView = new WizardRankView(gameModel.GetDataModel<DataModelInt>("RANK"), _bottomHUDContainer);
        }
        if (gameModel.ContainsDataModel("HEALTH"))
        {
			// Without WIZARD_INVINCIBLE, the health view is given null.
			DataModelBool invincibleModel = null;
            if (gameModel.ContainsDataModel("WIZARD_INVINCIBLE"))
            {
                invincibleModel = gameModel.GetDataModel<DataModelBool>("WIZARD_INVINCIBLE");
            }
            healthView = new WizardHealthView(gameModel.GetDataModel<DataModelInt>("HEALTH"), _bottomHUDContainer, invincibleModel, instantUpdate);
        }
        _spellContainer = _wizard.FindChildByName("SpellCloudContainer");
        _spellContainerDark = _wizard.FindChildByName("SpellCloudContainerDark");

        // SPELL is fetched without a ContainsDataModel check, so the model is expected to provide
        // it.
        spellView = new WizardSpellView(gameModel.GetDataModel<DataModelString>("SPELL"), _spellContainer);
        if (gameModel.ContainsDataModel("SPELL_DARK"))
        {
            spellViewDark = new WizardSpellView(gameModel.GetDataModel<DataModelString>("SPELL_DARK"), _spellContainerDark);
        }
        else
        {
            _spellContainerDark.SetActive(false);
        }
    }

    override public void Cleanup()
    {
        spellView.Cleanup();
        if (healthView != null)
        {
            healthView.Cleanup();
        }
    }

    public void SetControllerId(string controllerId)
    {
        _controllerId = controllerId;
        // NONE removes both button indicators and KEYBOARD uses the keyboard profile. Any other id
        // is looked up as a device, falling back to the keyboard profile when no device matches.
        if (_controllerId == "NONE")
        {
            _RemoveButtonViews();
        }
        else if (_controllerId == "KEYBOARD")
        {
            _SetupButtonViews(Singleton<InputViewManager>.instance.GetInputViewProfile(PlatformManager.DeviceType.KEYBOARD));
        }
        else
        {
            InputDevice device = MonoBehaviourSingleton<ControllerManager>.instance.GetDeviceForControllerId(_controllerId);
            if (device != null)
            {
                _SetupButtonViews(Singleton<InputViewManager>.instance.GetInputViewProfile(device.Name, true));
            }
            else
            {
                _SetupButtonViews(Singleton<InputViewManager>.instance.GetInputViewProfile(PlatformManager.DeviceType.KEYBOARD));
            }
        }
    }

    /// <summary>
    /// Only the spell and health views are updated per frame here, not the rank view.
    /// </summary>
    public override void Update()
    {
        spellView.Update();

        if(spellViewDark != null)
        {
            spellViewDark.Update();
        }

        if (healthView != null)
        {
            healthView.Update();
        }
    }

    public void Hide()
    {
        if (healthView != null)
        {
            healthView.Hide(false);
        }
        spellView.Hide(false);
        if(spellViewDark != null)
        {
            spellViewDark.Hide(false);
        }
        if (rankView != null)
        {
            rankView.Hide(false);
        }
    }

    private void _SetupButtonViews(InputViewProfile inputViewProfile)
    {
        // A null profile leaves both indicator animators as they are.
        if(inputViewProfile != null)
        {
            GameObject up = _wizard.FindChildByName("SpellCloudContainer/SpellCloud/SpellButtonIndicator");
            // Both animator controllers are loaded by the resource names the profile provides. The
            // light one goes to SpellCloudContainer and the dark one to SpellCloudContainerDark,
            // even when that container was hidden in the constructor.
            up.GetComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Singleton<ResourceManager>.instance.GetRawByName(inputViewProfile.wizardHUDLightAnimator);

            GameObject down = _wizard.FindChildByName("SpellCloudContainerDark/SpellCloud/SpellButtonIndicator");
            down.GetComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Singleton<ResourceManager>.instance.GetRawByName(inputViewProfile.wizardHUDDarkAnimator);
        }
    }

    private void _RemoveButtonViews()
    {
        GameObject up = _wizard.FindChildByName("SpellCloudContainer/SpellCloud/SpellButtonIndicator");
        // The indicators are destroyed, not just hidden.
        GameObject.Destroy(up);

        GameObject down = _wizard.FindChildByName("SpellCloudContainerDark/SpellCloud/SpellButtonIndicator");
        GameObject.Destroy(down);
    }
}
