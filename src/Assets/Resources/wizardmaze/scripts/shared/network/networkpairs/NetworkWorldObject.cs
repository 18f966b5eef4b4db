/*
 * Binds a WorldObject to a networked game object. Init creates or adopts the world object, wires
 * up the optional transform and scale syncers, and sends its effects through a server command and
 * a client RPC so other clients show them too. Subclasses hook in through _CreateWorldObject,
 * _RegisterEventHandlers and _Init, which Init calls in that order. The isLocalObject flag and
 * authority suspension are passed on to whichever syncers are present.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkWorldObject : NetworkObject
{
    private bool         _isLocalObject;
    protected WorldObject         _worldObject;
    protected NetworkTransformSyncer _networkTransformSyncer;
    protected NetworkScaleSyncer    _networkScaleSyncer;
    private bool         _authoritySuspended;

    public event Action<NetworkWorldObject> authorityStart;

    public bool isLocalObject {
        get { return _isLocalObject; }
        set { _SetIsLocalObject(value); }
    }

    /// <summary>
    /// Calling SetWorldObject before Init makes Init adopt that object instead of creating one.
    /// _Init runs last, so subclasses see the world object, the syncers and the game object already
    /// set.
    /// </summary>
    public void Init() {
        if(_worldObject == null) {
            _CreateWorldObject();
        }
        _RegisterEventHandlers();
        _networkTransformSyncer = GetComponent<NetworkTransformSyncer>();
        if(_networkTransformSyncer) {
            _networkTransformSyncer.Init();
            // Copies a flag set before Init, since the setter could not reach a syncer that had
            // not been fetched yet.
            _networkTransformSyncer.isLocalObject = isLocalObject;
        }
        _networkScaleSyncer = GetComponent<NetworkScaleSyncer>();
        if(_networkScaleSyncer) {
            _networkScaleSyncer.Init();
            _networkScaleSyncer.isLocalObject = isLocalObject;
        }
        _worldObject.SetGameObject(gameObject);
        _worldObject.showEffect += _HandleShowEffect;
        _Init();
    }

    protected virtual void _Init() { }

    protected virtual void _CreateWorldObject() {
        _worldObject = new WorldObject(null);
    }

    protected virtual void _RegisterEventHandlers() { }

    public override void Cleanup() {
        if(_worldObject != null) {
            _worldObject.showEffect -= _HandleShowEffect;
            // Only instances without authority clean up the world object here.
            if (!hasAuthority) {
                _worldObject.Cleanup();
            }
        }
    }
    
    public override void OnStartAuthority() {
        if(authorityStart != null) {
            authorityStart(this);
        }
    }
    
    public void SetWorldObject(WorldObject worldObject) {
        _worldObject = worldObject;
    }

    public override void OnSuspendAuthority() {
        // Suspension applies only to local objects. The flag records it so that OnResumeAuthority
        // resumes the syncers only after a matching suspend.
        if(isLocalObject) {
            _authoritySuspended = true;
            if(_networkTransformSyncer) {
                _networkTransformSyncer.OnSuspendAuthority();
            }
            if(_networkScaleSyncer) {
                _networkScaleSyncer.OnSuspendAuthority();
            }
        }
    }

    public override void OnResumeAuthority() {
        if(_authoritySuspended) {
            if(_networkTransformSyncer) {
                _networkTransformSyncer.OnResumeAuthority();
            }
            if(_networkScaleSyncer) {
                _networkScaleSyncer.OnResumeAuthority();
            }
            _authoritySuspended = false;
        }
    }

    [Command] private void Cmd_ShowEffect(string value) {
        Rpc_ShowEffect(value);
    }

    [ClientRpc] private void Rpc_ShowEffect(string value) {
        // Skips the sender, which already showed the effect locally.
        if(!hasAuthority && _worldObject != null) {
            _worldObject.ShowEffect(value, false);
        }
    }

    private void _HandleShowEffect(WorldObject worldObject, string resourceName) {
        if(hasAuthority && MonoBehaviourSingleton<NetManager>.instance.connected) {
            Cmd_ShowEffect(resourceName);
        }
    }

    private void _SetIsLocalObject(bool value) {
        _isLocalObject = value;
        if(_networkTransformSyncer != null) {
            _networkTransformSyncer.isLocalObject = _isLocalObject;
        }
        if(_networkScaleSyncer != null) {
            _networkScaleSyncer.isLocalObject = _isLocalObject;
        }
    }
}
