using System.Collections.Generic;

/// <summary>
/// Runs a state machine whose states are AbstractStateControllers: a change of stateMachine's state disables the
/// current controller and enables the one registered for the new state; Update updates the current controller.
/// </summary>
public abstract class StateMachineFlowController : ICleanup, IUpdatable
{
    public StateMachine stateMachine { get; private set; }

    protected Dictionary<string, AbstractStateController> _stateControllers;
    protected AbstractStateController _currentStateController;

    public StateMachineFlowController()
    {
        _stateControllers = new Dictionary<string, AbstractStateController>();

        stateMachine = new StateMachine();
        stateMachine.stateChanged += _HandleStateChange;
    }

    public void AddStateController(string stateName, AbstractStateController stateController)
    {
        stateController._stateFlowController = this;
        _stateControllers[stateName] = stateController;
    }

    /// <summary>
    /// One controller for several states: it stays enabled while the state changes between them.
    /// </summary>
    public void AddStateController(string[] stateNames, AbstractStateController stateController)
    {
        foreach (string stateName in stateNames)
        {
            AddStateController(stateName, stateController);
        }
    }

    public bool HasStateController(string stateName)
    {
        return stateName != null && _stateControllers.ContainsKey(stateName);
    }

    public void Update()
    {
        _PreUpdateController();
        _UpdateController();
    }

    public void Cleanup()
    {
        _Cleanup();
    }

    protected virtual void _PreUpdateController()
    {
    }

    protected virtual void _UpdateController()
    {
        if (_currentStateController != null)
        {
            _currentStateController.UpdateController();
        }
    }

    protected virtual void _Cleanup()
    {
        stateMachine.stateChanged -= _HandleStateChange;

        foreach (AbstractStateController stateController in new HashSet<AbstractStateController>(_stateControllers.Values))
        {
            stateController.Cleanup();
        }

        _stateControllers.Clear();
        _currentStateController = null;
    }

    protected virtual void _HandleStateChange(string stateName, string prevStateName, object data)
    {
        AbstractStateController nextStateController = HasStateController(stateName) ? _stateControllers[stateName] : null;
        // a controller added for several states stays enabled when the state moves on between them
        if (nextStateController != null && nextStateController == _currentStateController && stateName != prevStateName)
        {
            return;
        }

        if (_currentStateController != null)
        {
            _currentStateController.Disable(stateName);
        }

        _currentStateController = nextStateController;

        if (_currentStateController != null)
        {
            _currentStateController.Enable(prevStateName, data);
        }
    }
}
