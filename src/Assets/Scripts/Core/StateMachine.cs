using System;

/// <summary>
/// Holds the current state's name; setting it (or ChangeState, which can pass data along) raises stateChanged.
/// </summary>
public class StateMachine
{
    public event Action<string, string, object> stateChanged;

    private string _state;

    public string state
    {
        get { return _state; }
        set { ChangeState(value); }
    }

    public void ChangeState(string stateName, object data = null)
    {
        string prevStateName = _state;
        _state = stateName;

        if (stateChanged != null)
        {
            stateChanged(stateName, prevStateName, data);
        }
    }
}
