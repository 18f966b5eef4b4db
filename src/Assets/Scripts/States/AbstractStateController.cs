/// <summary>
/// One state of a state machine: of the StateManager (the game's screens) or of a StateMachineFlowController
/// (the phases of a game mode, a game controller or a wizard). Enabled when its state is entered, updated while
/// it is the current state, disabled when the state is left.
/// </summary>
public abstract class AbstractStateController : ICleanup
{
    // set by the StateMachineFlowController this controller is added to (null for the StateManager's states)
    protected internal StateMachineFlowController _stateFlowController;

    public virtual void Enable(string prevStateName, object data = null)
    {
    }

    public virtual void Disable(string nextStateName)
    {
    }

    public virtual void UpdateController()
    {
    }

    public virtual void Cleanup()
    {
    }
}
