using System;

public class MatchingCommandQueue : CommandQueue, IUpdatable
{
    public MatchingCommandQueue(Action<object> errorCallbackIn) : base(true, null, errorCallbackIn, false)
    {

    }

    public void Update()
    {
        if (_executing)
        {
            // Only the current command is updated; this is what drives per-command timeouts such
            // as those in AbstractSteamMatchingCommand.
            CommandObject currentCommand = _queue[_currentCommandIndex];

            ICommand command = currentCommand.command;

            if (command is IUpdatable)
            {
                (command as IUpdatable).Update();
            }
        }
    }

    public void ClearFutureCommands()
    {
        //	Behavior will be a little different if executing.
        if (_executing)
        {
            CommandObject currentCommand = _queue[_currentCommandIndex];

            ICommand go = currentCommand.command;
            //	If in process of executing, remove everything but currently executing. Only execute AbstractTask success or fail calls.
            go.ClearCallbacks();

            go.resultCallback += _HandleCommandSuccess;

            if (currentCommand.necessary)
            {
                go.errorCallback += _HandleCommandFailed;
            }
            else
            {
                // A failure of a command not marked necessary is routed to the success handler, so
                // it does not fail the queue.
                go.errorCallback += _HandleCommandSuccess;
            }
        }

        //	Need this check to make sure the current command index isn't already the last index.
        if (_currentCommandIndex < _queue.Count - 1)
        {
            // Every command after the current index is cleaned up and then removed. For example,
            // index 1 in a queue of 5 gives start 2 and removes 3 commands.
            int start = _currentCommandIndex + 1;
            int removeCount = _queue.Count - start;

            for (int i = 0; i < removeCount; i++)
            {
                ICommand command = _queue[start + i].command;

                command.Cleanup();
            }

            _queue.RemoveRange(start, removeCount);
        }
    }
}
