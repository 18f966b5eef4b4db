/*
 * Mirrors one wizard's animation, movement state, casting flag, beam and lightning effects across
 * a UNet session. On the client with authority, _Init subscribes to the wizard's controller
 * events, and each handler sends a Command to the server while NetManager reports a connection.
 * For most events the server relays the call to every client as a ClientRpc, and only copies
 * without authority apply it, since the owner has already shown it locally. Casting differs: the
 * server sets a SyncVar whose hook updates the other copies. Cleanup removes the same
 * subscriptions, so it must pair with _Init.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkWizard : NetworkWorldObject
{
    private const int _BEAM_SHOW = 1;
    private const int _BEAM_HIDE = -1;

    /// <summary>
    /// Replicated from the server; the hook runs on clients when the server changes it.
    /// </summary>
    [SyncVar(hook = "_HandleCastingChanged")]
    bool	_casting;

    /// <summary>
    /// Returned by GetNetworkSendInterval: 0.1 seconds gives at most about ten sync updates per
    /// second.
    /// </summary>
    private float	_networkSendInterval = 0.1f;

    /// <summary>
    /// Casts the shared world object, so this component expects to sit on a Wizard.
    /// </summary>
    private Wizard	_wizard { get { return (Wizard)_worldObject; } }

    protected override void _Init()
    {
        base._Init();

        // Only the owning client feeds events into the network; other copies just receive the Rpc
        // calls.
        if (hasAuthority)
        {
            _wizard.animationController.animation += _HandleAnimate;
            _wizard.animationController.casting += _HandleCasting;
            _wizard.movementController.stateMachine.stateChanged += _HandleMovementStateChanged;

            _wizard.beamController.show += _HandleBeamShow;
            _wizard.beamController.hide += _HandleBeamHide;
            _wizard.lightningController.show += _HandleLightningShow;
            _wizard.lightningController.hide += _HandleLightningHide;
        }
    }

    public override void Cleanup()
    {
        // Each controller is null-checked before unsubscribing, so teardown still works when a
        // controller is missing.
        if (hasAuthority && _wizard != null)
        {
            if (_wizard.animationController != null)
            {
                _wizard.animationController.animation -= _HandleAnimate;
                _wizard.animationController.casting -= _HandleCasting;
            }
            if (_wizard.movementController != null)
            {
                _wizard.movementController.stateMachine.stateChanged -= _HandleMovementStateChanged;
            }

            if (_wizard.beamController != null)
            {
                _wizard.beamController.show -= _HandleBeamShow;
                _wizard.beamController.hide -= _HandleBeamHide;
            }

            if (_wizard.lightningController != null)
            {
                _wizard.lightningController.show -= _HandleLightningShow;
                _wizard.lightningController.hide -= _HandleLightningHide;
            }
        }

        base.Cleanup();
    }

    public override float GetNetworkSendInterval() { return _networkSendInterval; }

    [Command]
    void Cmd_Animate(string value)
    {
        Rpc_Animate(value);
    }

    [ClientRpc]
    void Rpc_Animate(string value)
    {
        // The !hasAuthority test stops the owner from replaying an animation it already played.
        if (!hasAuthority && _wizard != null && _wizard.animationController != null)
        {
            _wizard.animationController.PlayAnimation(value);
        }
    }

    [Command]
    void Cmd_Casting(bool value)
    {
        // No Rpc here: setting the SyncVar on the server is enough to reach every client through
        // the hook.
        _casting = value;
    }

    [Command]
    void Cmd_ChangeMovementState(string stateName)
    {
        Rpc_ChangeMovementState(stateName);
    }

    [ClientRpc]
    public void Rpc_ChangeMovementState(string stateName)
    {
        // States this copy has no controller for are ignored rather than passed to ChangeState.
        if (!hasAuthority && _wizard != null && _wizard.movementController != null && _wizard.movementController.HasStateController(stateName))
        {
            _wizard.movementController.ChangeState(stateName);
        }
    }

    [Command]
    void Cmd_ShowBeam()
    {
        Rpc_ShowBeam();
    }

    [ClientRpc]
    public void Rpc_ShowBeam()
    {
        if (!hasAuthority && _wizard != null && _wizard.beamController != null)
        {
            // Remote copies show the beam with the fixed argument _BEAM_SHOW.
            _wizard.beamController.Show(_BEAM_SHOW);
        }
    }

    [Command]
    void Cmd_HideBeam()
    {
        Rpc_HideBeam();
    }

    [ClientRpc]
    public void Rpc_HideBeam()
    {
        if (!hasAuthority && _wizard != null && _wizard.beamController != null)
        {
            _wizard.beamController.Hide(false);
        }
    }

    [Command]
    void Cmd_ShowLightning(Vector3 targetPosition)
    {
        Rpc_ShowLightning(targetPosition);
    }

    [ClientRpc]
    public void Rpc_ShowLightning(Vector3 targetPosition)
    {
        if (!hasAuthority && _wizard != null && _wizard.lightningController != null) {
            _wizard.lightningController.Show(targetPosition);
        }
    }

    [Command]
    void Cmd_HideLightning()
    {
        Rpc_HideLightning();
    }

    [ClientRpc]
    public void Rpc_HideLightning()
    {
        if (!hasAuthority && _wizard != null && _wizard.lightningController != null) {
            _wizard.lightningController.Hide();
        }
    }

    private void _HandleAnimate(string animationName)
    {
        // Animation and casting go out only while the movement state machine is in "GAME"; other
        // state changes are sent without that test.
        if (hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected && _wizard.movementController.stateMachine.state == "GAME")
        {
            Cmd_Animate(animationName);
        }
    }

    private void _HandleCasting(bool value)
    {
        if (hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected && _wizard.movementController.stateMachine.state == "GAME")
        {
            Cmd_Casting(value);
        }
    }

    private void _HandleCastingChanged(bool value)
    {
        // UNet runs SyncVar hooks before it stores the new value, so the hook compares, then
        // assigns the field itself.
        if (value != _casting)
        {
            _casting = value;
            // The owner ignores the echo of its own flag; only other copies update their casting
            // animation.
            if (!hasAuthority && _wizard != null)
            {
                _wizard.animationController.SetCastingOther(_casting);
            }
        }
    }

    private void _HandleMovementStateChanged(string stateName, string prevStateName, object data)
    {
        if (hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected)
        {
            Cmd_ChangeMovementState(stateName);
        }
    }

    private void _HandleBeamShow()
    {
        if (hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected)
        {
            Cmd_ShowBeam();
        }
    }

    private void _HandleBeamHide()
    {
        if (hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected)
        {
            Cmd_HideBeam();
        }
    }

    private void _HandleLightningShow(Vector3 targetPosition)
    {
        if (hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected)
        {
            Cmd_ShowLightning(targetPosition);
        }
    }

    private void _HandleLightningHide()
    {
        if (hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected)
        {
            Cmd_HideLightning();
        }
    }
}
