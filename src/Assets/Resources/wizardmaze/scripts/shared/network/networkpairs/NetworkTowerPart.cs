/*
 * Mirrors beam changes on a TowerPart across the network. When the instance with authority adds or
 * removes a beam, its handler sends a command to the server. The server relays it by RPC to every
 * client, and clients without authority replay the change on their own TowerPart. Handlers are
 * subscribed in _Init and unsubscribed in Cleanup.
 */
using UnityEngine;
using UnityEngine.Networking;

public class NetworkTowerPart : NetworkWorldObject
{
                   protected float _networkSendInterval = 0.1f;

    /// <summary>
    /// Hard cast of the base world object: it is null when none is set, and it throws if the object
    /// is another WorldObject type.
    /// </summary>
    private TowerPart _towerPart {
        get { return (TowerPart)_worldObject; }
    }

    protected override void _Init() {
        base._Init();
        _towerPart.addBeam += _HandleAddBeam;
        _towerPart.removeBeam += _HandleRemoveBeam;
    }

    public override void Cleanup() {
        if(_towerPart != null) {
            _towerPart.addBeam -= _HandleAddBeam;
            _towerPart.removeBeam -= _HandleRemoveBeam;
        }
        base.Cleanup();
    }
    
    public override float GetNetworkSendInterval() {
        return _networkSendInterval;
    }

    [Command] private void Cmd_AddBeam(string resourceName) {
        Rpc_AddBeam(resourceName);
    }

    [ClientRpc] private void Rpc_AddBeam(string resourceName) {
        // The authority client already applied the beam locally, so it skips this RPC to avoid
        // applying the change twice.
        if(!hasAuthority && _towerPart != null) {
            _towerPart.AddBeam(resourceName);
        }
    }

    [Command] private void Cmd_RemoveBeam() {
        Rpc_RemoveBeam();
    }

    [ClientRpc] private void Rpc_RemoveBeam() {
        if(!hasAuthority && _towerPart != null) {
            _towerPart.RemoveBeam(true);
        }
    }
    
    private void _HandleAddBeam(TowerPart towerPart, string resourceName) {
        if(hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected) {
            Cmd_AddBeam(resourceName);
        }
    }

    private void _HandleRemoveBeam(TowerPart towerPart) {
        if(hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected) {
            Cmd_RemoveBeam();
        }
    }
}
