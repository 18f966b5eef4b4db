/*
 * Base for Steam matchmaking commands that adds a timeout and fails on a Steam server connection
 * failure. Execute registers the Steam callback, records the start time, then runs the subclass's
 * _Execute. Update must be called each tick to detect the timeout, and Cleanup unregisters the
 * callback.
 */
using System;
using Steamworks;
using UnityEngine;

public abstract class AbstractSteamMatchingCommand : AbstractCommand, IUpdatable
{
    private const float _DEFAULT_COMMAND_TIMEOUT = 30;
    /// <summary>
    /// Starting at float.MaxValue keeps Update from timing out before Execute sets the real start
    /// time.
    /// </summary>
    private float _commandStart = float.MaxValue;
    /// <summary>
    /// Seconds; subclasses may change it, and Update reads it on every check.
    /// </summary>
    protected float _commandTimeout = _DEFAULT_COMMAND_TIMEOUT;

    private Callback<SteamServerConnectFailure_t> _steamServerConnectFailureCallback;

    public AbstractSteamMatchingCommand(Action<object> resultCallbackIn = null, Action<object> errorCallbackIn = null) : base(resultCallbackIn, errorCallbackIn)
    {

    }

    public override void Cleanup()
    {
        if (_steamServerConnectFailureCallback != null)
        {
            _steamServerConnectFailureCallback.Unregister();
        }

        base.Cleanup();
    }

    public void Update()
    {
        // Example: with the default 30 seconds, a command started at 5.0 fails on the first Update
        // after 35.0.
        if (Time.time > _commandStart + _commandTimeout)
        {
            Debug.LogError(this.ToString() + " timed out after " + _commandTimeout + " seconds.");
            _CommandDone(FAILED, null);
        }
    }

    public sealed override void Execute()
    {
        _steamServerConnectFailureCallback = Callback<SteamServerConnectFailure_t>.Create(_HandleSteamServerConnectFailure);

        _commandStart = Time.time;

        _Execute();
    }

    protected virtual void _Execute()
    {

    }

    private void _HandleSteamServerConnectFailure(SteamServerConnectFailure_t steamServerConnectFailure)
    {
        Debug.LogError(this + " failed because of SteamServerConnectFailure: " + steamServerConnectFailure.m_eResult);

        _CommandDone(FAILED, null);
    }
}
