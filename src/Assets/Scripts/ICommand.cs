using System;

public interface ICommand : ICleanup
{
    event Action<object> resultCallback;
    event Action<object> errorCallback;

    void Execute();
    void ClearCallbacks();
}
