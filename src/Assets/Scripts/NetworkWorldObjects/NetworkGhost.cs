using UnityEngine;
using UnityEngine.Networking;

/**
 * NetworkGhost - network component wrapping Ghost world object.
 * This component is responsible for 1) locally updating Ghost it wraps based on network updates, 2) sending network
 * updates based on local Ghost updates, 3) creating Ghost of the correct type locally upon network notification.
 **/
public class NetworkGhost : NetworkWorldObject
{
    private Ghost _ghost { get { return (Ghost)_worldObject; } }

    /* -- WorldObject network component protected methods -- */
    protected override void _Init()
    {
        // Only the authority side listens for local direction changes, so values applied from RPCs
        // on other clients are never sent back.
        if (hasAuthority)
        {
            _ghost.directionChange += _HandleDirectionChanged;
        }
    }

    protected override void _CreateWorldObject()
    {
        _worldObject = new Ghost(null);
    }

    /* -- public methods -- */
    public override void Cleanup()
    {
        if(null != _ghost)
        {
            _ghost.directionChange -= _HandleDirectionChanged;
        }
        base.Cleanup();
    }

    /* -- private methods -- */
    [Command]
    private void Cmd_SetDirection(int value)
    {
        // Runs on the server and relays the owner's direction to every client.
        Rpc_SetDirection(value);
    }

    [ClientRpc]
    private void Rpc_SetDirection(int value)
    {
        // The owner already has this direction locally and skips its own echo; the ghost may not
        // exist yet when an RPC arrives.
        if (!hasAuthority && _ghost != null)
        {
            _ghost.direction = value;
        }
    }

    private void _HandleDirectionChanged(Ghost ghost, int direction)
    {
        if (hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected)
        {
            Cmd_SetDirection(direction);
        }
    }
}
