using System;

/// <summary>
/// Base of all commands: Execute does the work and ends with _CommandDone(SUCCESS or FAILED, result),
/// which calls resultCallback or errorCallback (this is what CommandQueue waits for).
/// </summary>
public abstract class AbstractCommand : ICommand
{
    public const string SUCCESS = "SUCCESS";
    public const string FAILED = "FAILED";

    public event Action<object> resultCallback;
    public event Action<object> errorCallback;

    public AbstractCommand(Action<object> resultCallbackIn = null, Action<object> errorCallbackIn = null)
    {
        resultCallback += resultCallbackIn;
        errorCallback += errorCallbackIn;
    }

    public virtual void Execute()
    {
        _CommandDone(SUCCESS);
    }

    public virtual void Cleanup()
    {
        ClearCallbacks();
    }

    public void ClearCallbacks()
    {
        resultCallback = null;
        errorCallback = null;
    }

    protected void _CommandDone(string status, object result = null)
    {
        if (status == SUCCESS)
        {
            if (resultCallback != null) resultCallback(result);
        }
        else
        {
            if (errorCallback != null) errorCallback(result != null ? result : status);
        }
    }
}
