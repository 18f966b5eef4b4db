/// <summary>
/// During the intro, ticks the enemy HUD and every scenery element that implements IUpdatable each
/// frame; the HUD and the scenery array may each be null, and other scenery is skipped.
/// </summary>
public class EnemyGameIntroController : AbstractStateController
{
    private AbstractWizardHUD _enemyWizardHud;
    private Scenery[] _scenery;

    public EnemyGameIntroController( AbstractWizardHUD enemyWizardHud, Scenery[] scenery )
    {
        this._enemyWizardHud = enemyWizardHud;
        this._scenery = scenery;
    }

    public override void UpdateController()
    {
        if ( this._enemyWizardHud != null )
        {
            this._enemyWizardHud.Update();
        }

        if ( this._scenery != null )
        {
            foreach ( Scenery scenery in this._scenery )
            {
                if ( scenery is IUpdatable )
                {
                    ( (IUpdatable)scenery ).Update();
                }
            }
        }
    }
}
