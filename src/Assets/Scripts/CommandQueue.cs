/*
 * Runs ICommand objects one at a time in the order they were added, and moves on only when the
 * current command reports back through its result or error event. Each command's events are wired
 * to the queue's handlers just before Execute and unwired afterwards, and Cleanup is called on the
 * command once it finishes. In normal mode Start replays the list from the first command. In
 * continuous mode the queue stays live and AddCommand starts new commands as they arrive. The
 * queue's result callback fires when the last command succeeds, and its error callback fires on
 * each failure of a necessary command.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CommandQueue{
    public bool continuous;

    public event Action<object> resultCallback;
    public event Action<object> errorCallback;
    /// <summary>
    /// Commands are never removed, so in non-continuous mode Start can run the same list again.
    /// </summary>
    protected List<CommandObject> _queue;
    /// <summary>
    /// Index of the running command. After the last command succeeds it stays on that command
    /// rather than moving past the end.
    /// </summary>
    protected int _currentCommandIndex;
    protected bool _started;
    /// <summary>
    /// True from Execute until that command's handler runs. Continuous AddCommand and Start do not
    /// launch a command while it is set.
    /// </summary>
    protected bool _executing;
    protected bool _failOnError = true;

    public CommandQueue(bool continuousIn = false, Action<object> resultCallbackIn = null, Action<object> errorCallbackIn = null, bool failOnError = true){
        _queue = new List<CommandObject>();
        _failOnError = failOnError;
        continuous = continuousIn;
        resultCallback += resultCallbackIn;
        errorCallback += errorCallbackIn;
        Reset();
    }

    public void AddCommand(ICommand command, bool necessary = true){
        _queue.Add(new CommandObject(command, necessary));
        // Worked case: in continuous mode after the only command has finished, the index is 0 and
        // the count becomes 2, so the index moves to 1 and the new command runs. On an empty
        // started queue the count becomes 1, the index stays 0 and command 0 runs.
        if(continuous && _started && !_executing){
            if(_currentCommandIndex < _queue.Count -1) _currentCommandIndex ++;
            _NextCommand();
        }
    }
    public void Start(){
        _started = true;
        // Non-continuous Start always restarts from the first command, even if part of the list
        // already ran; continuous Start resumes at the stored index.
        if(!continuous){
            Reset();
            _NextCommand();
        }else{
            if(!_executing && _currentCommandIndex < _queue.Count){
                _NextCommand();
            }
        }
    }
    public void Stop(){
        // Only blocks further commands. A command already executing still finishes and its handler
        // runs, but _NextCommand then returns without starting the next one.
        _started = false;
    }
    public void Reset(){
        _currentCommandIndex = 0;
    }
    protected void _NextCommand(){
        if(!_started || _currentCommandIndex >= _queue.Count) return;

        _executing = true;
        CommandObject commandObject = _queue[_currentCommandIndex];
        ICommand command = commandObject.command;
        command.resultCallback += _HandleCommandSuccess;
        // An unnecessary command's error is routed to the success handler, so the queue moves on
        // and the queue's error callback is not raised.
        if(commandObject.necessary){
            command.errorCallback += _HandleCommandFailed;
        }else{
            command.errorCallback += _HandleCommandSuccess;
        }
        command.Execute();
    }
    /// <summary>
    /// All three handlers are removed because which error handler was attached depends on the
    /// necessary flag; removing a handler that was never added has no effect.
    /// </summary>
    protected void _RemoveEventListeners(ICommand command){
        command.resultCallback -= _HandleCommandSuccess;
        command.errorCallback -= _HandleCommandFailed;
        command.errorCallback -= _HandleCommandSuccess;
    }
    protected void _HandleCommandSuccess(object result){
        _executing = false;
        ICommand command = _queue[_currentCommandIndex].command;
        command.Cleanup();
        _RemoveEventListeners(command);
        if(_currentCommandIndex == _queue.Count -1){
            // Reports a fixed string rather than the last command's result.
            if(resultCallback != null) resultCallback("Success");
        }else{
            _currentCommandIndex++;
            _NextCommand();
        }
    }
    protected void _HandleCommandFailed(object result){
        _executing = false;
        ICommand command = _queue[_currentCommandIndex].command;
        command.Cleanup();
        _RemoveEventListeners(command);
        if(errorCallback != null) errorCallback(result);
        // With failOnError the queue halts on the failing command. Otherwise it moves to the next
        // command, and if the failure was on the last command, no further command runs and the
        // result callback does not fire.
        if(_failOnError){
            Stop();
        }else if(_currentCommandIndex < _queue.Count -1){
            _currentCommandIndex++;
            _NextCommand();
        }
    }

    /// <summary>
    /// Pairs a command with whether its failure counts as an error for the queue.
    /// </summary>
    protected struct CommandObject{
        public ICommand command;
        public bool necessary;

        public CommandObject(ICommand commandIn, bool necessaryIn){
            command = commandIn;
            necessary = necessaryIn;
        }
    }
}
