/// <summary>
/// On entering the roof state, runs the base enable first and then marks this wizard as the winner.
/// </summary>
public class EnemyRoofController : AbstractStateController
{
    protected AbstractWizard _wizard;

    public EnemyRoofController( AbstractWizard wizard )
    {
        this._wizard = wizard;
    }

    public override void Enable(string prevStateName, object data = null)
    {
        base.Enable(prevStateName, data);
        this._wizard.SetWinner();
    }
    
}
