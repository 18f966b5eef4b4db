/*
 * Runs the enemy's gameplay state: each frame it ticks the curse spawner and the wizard HUD,
 * either of which may be null.
 */
using UnityEngine;

public class EnemyGamePlayController : AbstractStateController
{
    protected AbstractCurseSpawner _curseSpawner;
    protected WizardHUD _enemyWizardHUD;

    protected AbstractWizard _wizard;

    protected AbstractWizardHUD _wizardHUD;

    public EnemyGamePlayController( AbstractWizard wizard, AbstractCurseSpawner curseSpawner, AbstractWizardHUD wizardHUD )
    {
        this._curseSpawner = curseSpawner;
        this._wizard = wizard;
        this._wizardHUD = wizardHUD;

        // Both spell cloud containers are hidden once, when the state is constructed, not each
        // time it is entered.
        wizard.FindChildByName( "SpellCloudContainer" ).SetActive( false );
        wizard.FindChildByName( "SpellCloudContainerDark" ).SetActive( false );
    }

    public override void Enable(string prevStateName, object data = null)
    {
        base.Enable(prevStateName, data);
        
    }

    public override void UpdateController()
    {
        if ( this._curseSpawner != null )
        {
            this._curseSpawner.Update();
        }

        if ( this._wizardHUD != null )
        {
            this._wizardHUD.Update();
        }
    }
}
