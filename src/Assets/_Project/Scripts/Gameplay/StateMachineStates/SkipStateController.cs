/// <summary>
/// Acts as a pass-through state: as soon as it is enabled, it switches the state machine to the
/// state given at construction.
/// </summary>
public class SkipStateController : AbstractStateController
{
	string _nextState;

	public SkipStateController(string nextState)
	{
		_nextState = nextState;
	}

	public override void Enable(string prevStateName, object data)
	{
		base.Enable(prevStateName, data);
		((StateMachineFlowController)_stateFlowController).stateMachine.ChangeState(_nextState);
	}
}
