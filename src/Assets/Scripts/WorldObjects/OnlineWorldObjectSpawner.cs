/*
 * Spawns world objects over the network by asking the target local player to spawn a resource,
 * then feeding that player's spawn event back into the base spawner through _Spawned. For a fixed
 * set of resources it also attaches a local temporary game object at once. Network objects without
 * authority wait in a map until their authority starts, and only then get Init. If their world
 * object is removed first, they leave the map and are removed or destroyed. Players are subscribed
 * as they become known, and Cleanup unsubscribes them.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnlineWorldObjectSpawner : AbstractWorldObjectSpawner {
  private List<NetPlayer> _netPlayers;
  private LocalWorldObjectSpawner _localWorldObjectSpawner;

  /// <summary>
  /// Holds network objects attached before this client had authority; an entry leaves the map on
  /// authority start or on removal of its world object.
  /// </summary>
  private Dictionary<NetworkWorldObject, WorldObject> _networkWorldObjectsWaitingForAuthority;

  /// <summary>
  /// Resources that get a local copy attached right away, with [TEMP] added to its name.
  /// </summary>
  private List<string> _instantLocalResources;

  public OnlineWorldObjectSpawner() {
    _networkWorldObjectsWaitingForAuthority = new Dictionary<NetworkWorldObject, WorldObject>();
    _instantLocalResources = new List<string> {
      ResourceName.BRICK_I,
      ResourceName.BRICK_O,
      ResourceName.BRICK_T,
      ResourceName.BRICK_J,
      ResourceName.BRICK_L,
      ResourceName.BRICK_S,
      ResourceName.BRICK_Z,
      ResourceName.BRICK_MYSTERY_01,
      ResourceName.BRICK_MYSTERY_02,
      ResourceName.BRICK_MYSTERY_03,
      ResourceName.ROOF_01,
      ResourceName.ROOF_02,
      ResourceName.GHOST_1,
      ResourceName.GHOST_2,
      ResourceName.BALLOON,
      ResourceName.BALLOON_ORB,
      ResourceName.BALLOON_STRING,
      ResourceName.LINE_SPELL_CONTAINER,
      ResourceName.ORB
    };

    // Players already known are subscribed now; otherwise _Spawn subscribes them on first use.
    if (NetPlayer.players != null && NetPlayer.players.Count > 0) {
      _InitNetPlayers();
    }

    _localWorldObjectSpawner = new LocalWorldObjectSpawner();
  }

  public override void Cleanup() {
    if (_netPlayers != null) {
      foreach (NetPlayer netPlayer in _netPlayers) {
        netPlayer.objectSpawn -= _HandleObjectSpawned;
      }
    }

    base.Cleanup();
  }

  private void _InitNetPlayers() {
    _netPlayers = new List<NetPlayer>();
    foreach (NetPlayer netPlayer in NetPlayer.players) {
      _AddNetPlayer(netPlayer);
    }
  }

  private void _AddNetPlayer(NetPlayer player) {
    player.objectSpawn += _HandleObjectSpawned;
    _netPlayers.Add(player);
  }

  protected override void _SpawnGameObjectForWorldObject(WorldObject worldObject, string resourceName,
      string targetId, Vector3 position, int layer, int colliderLayer, Vector3 scale) {
    // The local copy is attached first, and the base call runs in both cases.
    if (_instantLocalResources.Contains(resourceName)) {
      GameObject go = _localWorldObjectSpawner.Spawn(resourceName, position, layer, colliderLayer, scale);
      go.name = go.name + " [TEMP]";
      worldObject.SetGameObject(go);
    }
    base._SpawnGameObjectForWorldObject(worldObject, resourceName, targetId, position, layer, colliderLayer, scale);
  }

  protected override void _Spawn(string resourceName, string targetId, Vector3 position,
      int layer, int colliderLayer, Vector3 scale) {
    // No players may have been known when the constructor ran.
    if (_netPlayers == null) {
      _InitNetPlayers();
    }

    NetPlayer netPlayer = NetPlayer.GetLocalPlayerById(targetId);

    // A null player logs an error and nothing is spawned.
    if (netPlayer == null) {
      Debug.LogError("Failed attempt to spawn game object " + resourceName + " for target player " + targetId);
      return;
    }

    // Players added after initialization are subscribed here so their spawn event reaches this
    // spawner.
    if (!_netPlayers.Contains(netPlayer)) {
      _AddNetPlayer(netPlayer);
    }

    netPlayer.SpawnResource(resourceName, position, layer, colliderLayer, scale);
  }

  protected override void _AddGameObjectToWorldObject(GameObject gameObject, WorldObject worldObject) {
    NetworkWorldObject networkWorldObject = gameObject.GetComponent<NetworkWorldObject>();
    if (networkWorldObject != null) {
      networkWorldObject.isLocalObject = true;
      networkWorldObject.SetWorldObject(worldObject);
      // Without authority, Init is deferred; the remove handler covers a world object removed
      // before authority arrives.
      if (networkWorldObject.hasAuthority) {
        networkWorldObject.Init();
      } else {
        _networkWorldObjectsWaitingForAuthority[networkWorldObject] = worldObject;
        worldObject.remove += _HandleWorldObjectRemoved;
        networkWorldObject.authorityStart += _HandleAuthorityStarted;
      }
    } else {
      base._AddGameObjectToWorldObject(gameObject, worldObject);
    }
  }

  protected override void _HandleNoWorldObjectForGameObject(GameObject gameObject, string targetId) {
    NetPlayer netPlayer = NetPlayer.GetPlayerById(targetId);
    // Only objects for the local player are cleaned up: bricks go through their own removal, and
    // anything else is deactivated and destroyed.
    if (netPlayer != null && netPlayer.isLocalPlayer) {
      NetworkBrick brick = gameObject.GetComponent<NetworkBrick>();
      if (brick != null) {
        brick.Remove(false, true);
      } else {
        gameObject.SetActive(false);
        Object.Destroy(gameObject);
      }
    }
  }

  private void _HandleObjectSpawned(NetPlayer netPlayer, GameObject go, string resourceName) {
    _Spawned(resourceName, go, netPlayer.id);
  }

  private void _HandleWorldObjectRemoved(WorldObject worldObject) {
    worldObject.remove -= _HandleWorldObjectRemoved;
    NetworkWorldObject networkWorldObject = null;
    // The map is keyed by network object, so finding the entry for a world object needs a search
    // over its values.
    foreach (NetworkWorldObject nwo in _networkWorldObjectsWaitingForAuthority.Keys) {
      if (worldObject == _networkWorldObjectsWaitingForAuthority[nwo]) {
        networkWorldObject = nwo;
        break;
      }
    }

    if (networkWorldObject != null) {
      _networkWorldObjectsWaitingForAuthority.Remove(networkWorldObject);
      networkWorldObject.authorityStart -= _HandleAuthorityStarted;
      if (networkWorldObject is NetworkBrick) {
        ((NetworkBrick) networkWorldObject).Remove(false, true);
      } else {
        networkWorldObject.gameObject.SetActive(false);
        Object.Destroy(networkWorldObject.gameObject);
      }
    }
  }

  private void _HandleAuthorityStarted(NetworkWorldObject networkWorldObject) {
    // Unsubscribing means Init runs once per network object, even if it never waited in the map.
    if (_networkWorldObjectsWaitingForAuthority.ContainsKey(networkWorldObject)) {
      _networkWorldObjectsWaitingForAuthority.Remove(networkWorldObject);
    }
    networkWorldObject.authorityStart -= _HandleAuthorityStarted;
    networkWorldObject.Init();
  }
}
