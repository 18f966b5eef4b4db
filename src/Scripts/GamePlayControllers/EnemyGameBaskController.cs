/*
 * Provides the enemy's bask state: on entry it starts laughing if the wizard has won and raises
 * baskFinished right away. While the state is active it ticks the enemy HUD and the laugh timer.
 * Each time the timer completes, another laugh starts with a new random 3–4 second timer, and this
 * repeats until Disable detaches the timer.
 */
using UnityEngine;

public class EnemyGameBaskController : AbstractStateController
{
    public event System.Action baskFinished;

    private const float _LAUGH_MIN_TIME = 3f;
    private const float _LAUGH_MAX_TIME = 4f;

    private AbstractWizardHUD _enemyWizardHud;
    private AbstractWizard _wizard;
    private Timer _laughTimer;

    public EnemyGameBaskController( AbstractWizard wizard, AbstractWizardHUD enemyWizardHud )
    {
        this._enemyWizardHud = enemyWizardHud;
        this._wizard = wizard;
    }

    public override void Enable(string prevStateName, object data = null)
    {
        if ( this._wizard.winner )
        {
            this._Laugh();
        }

        // baskFinished is raised during Enable, before base.Enable, so subscribers react while the
        // state is still being entered.
        this._OnBaskFinished();

        base.Enable(prevStateName, data);
    }

    public override void Disable(string nextStateName)
    {
        if ( this._laughTimer != null )
        {
            // The timer is detached and dropped so no further laughs are chained after leaving the
            // state.
            this._laughTimer.complete -= new System.Action<Timer>( this._HandleLaughTimerComplete );
            this._laughTimer = null;
        }

        base.Disable(nextStateName);
    }

    public override void UpdateController()
    {
        if ( this._enemyWizardHud != null )
        {
            this._enemyWizardHud.Update();
        }

        if ( this._laughTimer != null )
        {
            // The timer only advances when this state is updated.
            this._laughTimer.Update();
        }
    }

    private void _OnBaskFinished()
    {
        if ( this.baskFinished != null )
        {
            this.baskFinished();
        }
    }

    private void _Laugh()
    {
        WizardLaughHardEffect wizardLaughEffect = new WizardLaughHardEffect();
        wizardLaughEffect.SetWizard( this._wizard );
        wizardLaughEffect.Start();

        // The delay until the next laugh is a random float between 3 and 4 seconds.
        this._laughTimer = new Timer( Random.Range( _LAUGH_MIN_TIME, _LAUGH_MAX_TIME ), false );
        this._laughTimer.complete += new System.Action<Timer>( this._HandleLaughTimerComplete );
    }
    private void _HandleLaughTimerComplete( Timer obj )
    {
        // The finished timer is unhooked before _Laugh replaces it with a new one.
        this._laughTimer.complete -= new System.Action<Timer>( this._HandleLaughTimerComplete );
        this._Laugh();
    }
}
