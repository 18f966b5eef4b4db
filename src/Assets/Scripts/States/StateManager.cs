using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's screens (START, MAIN_MENU, GAME, ...) as a state machine: ChangeState disables the current state
/// controller and enables the new one, handing it the previous state's name and the data (usually a GameSetupData).
/// The current state controller is updated every frame.
/// </summary>
public class StateManager : Singleton<StateManager>
{
    private Dictionary<string, AbstractStateController> _stateControllers = new Dictionary<string, AbstractStateController>();
    private AbstractStateController _currentStateController;
    private string _currentState;

    private GameObject _updateHelper;
    private UpdateHandler _updateHandler;

    public string currentState
    {
        get { return _currentState; }
    }

    public void AddStateController(string stateName, AbstractStateController stateController)
    {
        _stateControllers[stateName] = stateController;
    }

    public void ChangeState(string stateName, object data = null)
    {
        if (!_stateControllers.ContainsKey(stateName))
        {
            Debug.LogError("StateManager: unknown state [" + stateName + "]");
            return;
        }

        _CheckUpdateHandler();

        string prevState = _currentState;
        if (_currentStateController != null)
        {
            _currentStateController.Disable(stateName);
        }

        _currentState = stateName;
        _currentStateController = _stateControllers[stateName];

        Debug.Log("StateManager: state " + (prevState ?? "-") + " -> " + stateName);

        _currentStateController.Enable(prevState, data);
    }

    private void _CheckUpdateHandler()
    {
        // the helper lives across scene loads; it is made again if it is gone (e.g. after the engine was reset)
        if (_updateHelper == null || _updateHandler == null)
        {
            _updateHelper = new GameObject("StateManager");
            Object.DontDestroyOnLoad(_updateHelper);
            _updateHandler = _updateHelper.AddComponent<UpdateHandler>();
            _updateHandler.update += _HandleUpdate;
        }
    }

    private void _HandleUpdate()
    {
        if (_currentStateController != null)
        {
            _currentStateController.UpdateController();
        }
    }
}
