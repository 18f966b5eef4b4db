/*
 * Matches spawned GameObjects to the WorldObjects that requested them. Requests are queued per
 * target and per resource name. SpawnGameObjectForWorldObject queues a request and asks the
 * subclass to spawn, and the subclass reports each result through _Spawned, which hands it to the
 * oldest pending request for that target and resource. Resources must be added before a target,
 * because AddTarget creates queues only for the resources known at that time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractWorldObjectSpawner: ICleanup {
	public const string TEMP_LABEL = "[TEMP]";
	
	public Action<GameObject, string, string> worldObjectSpawned;
	
  /// <summary>
  /// Maps target id to resource name to the WorldObjects waiting for a GameObject, oldest first.
  /// </summary>
  protected Dictionary<string, Dictionary<string, List<WorldObject>>> _requestsPerTarget = new Dictionary<string, Dictionary<string, List<WorldObject>>>();
  /// <summary>
  /// Every WorldObject whose remove event is currently subscribed.
  /// </summary>
  protected List<WorldObject> _allWorldObjects = new List<WorldObject>();
  /// <summary>
  /// Maps each waiting WorldObject to the queue holding it, so removal can pull it out without
  /// searching every target.
  /// </summary>
  protected Dictionary<WorldObject, List<WorldObject>> _worldObjectListLookup = new Dictionary<WorldObject, List<WorldObject>>();
  private List<string> _resourceNames = new List<string>();

  public AbstractWorldObjectSpawner() {
  }
  
  public virtual void Cleanup() {
  	// Only detaches handlers; the tracking collections keep their contents.
  	foreach (WorldObject worldObject in _allWorldObjects) {
  		worldObject.remove -= _HandleRemoved;
  	}
  }

	public void AddResource(string resourceName) {
  	_resourceNames.Add(resourceName);
  }
  
  public void AddTarget(string targetId) {
  	// Calling this again for a known target replaces its queues and drops their pending requests.
  	_requestsPerTarget[targetId] = new Dictionary<string, List<WorldObject>>();
  	Dictionary<string, List<WorldObject>> requestsPerResource = _requestsPerTarget[targetId];
  	
  	foreach (string resourceName in _resourceNames) {
  		requestsPerResource[resourceName] = new List<WorldObject>();
  	}
  }
  
  public void SpawnGameObjectForWorldObject(WorldObject worldObject, string resourceName, string targetId, Vector3 position, int layer, int colliderLayer, Vector3 scale) {
  	// An unknown target or resource throws KeyNotFoundException from the dictionary indexer.
  	Dictionary<string, List<WorldObject>> requestsPerResource = _requestsPerTarget[targetId];
  	List<WorldObject> worldObjects = requestsPerResource[resourceName];

		// A WorldObject already waiting in this queue is not queued twice, though the spawn below
		// still runs again.
		if (!worldObjects.Contains(worldObject)) {
			worldObjects.Add(worldObject);
			_worldObjectListLookup[worldObject] = worldObjects;
		}
		
		// The handler is added once, and it stays attached after the WorldObject receives a
		// GameObject until remove is raised or Cleanup runs.
		if (!_allWorldObjects.Contains(worldObject)) {
			_allWorldObjects.Add(worldObject);
			worldObject.remove += _HandleRemoved;
		}
  	
  	_SpawnGameObjectForWorldObject(worldObject, resourceName, targetId, position, layer, colliderLayer, scale);
  }
  
  protected virtual void _SpawnGameObjectForWorldObject(WorldObject worldObject, string resourceName, string targetId, Vector3 position, int layer, int colliderLayer, Vector3 scale) {
  	_Spawn(resourceName, targetId, position, layer, colliderLayer, scale);
  }

  protected virtual void _Spawn(string resourceName, string targetId, Vector3 position, int layer, int colliderLayer, Vector3 scale = default(Vector3)) {
  }

  /// <summary>
  /// Matching happens here and not at request time, so a subclass may report a spawn later. With A
  /// and then B waiting, the first GameObject goes to A and the next one to B.
  /// </summary>
  protected void _Spawned(string resourceName, GameObject gameObject, string targetId) {
    bool targetGameObjectFound = false;

    if (_requestsPerTarget.ContainsKey(targetId)) {
      Dictionary<string, List<WorldObject>> requestsPerResource = _requestsPerTarget[targetId];
      if (requestsPerResource.ContainsKey(resourceName)) {
        List<WorldObject> worldObjects = requestsPerResource[resourceName];
        if (worldObjects.Count > 0) {
          WorldObject worldObject = worldObjects[0];
          _AddGameObjectToWorldObject(gameObject, worldObject);
          worldObjects.RemoveAt(0);
					if (_worldObjectListLookup.ContainsKey(worldObject)) {
						_worldObjectListLookup.Remove(worldObject);
					}

          targetGameObjectFound = true;
        }
      }
    }

    // An unknown target or resource, or an empty queue, sends the GameObject to
    // _HandleNoWorldObjectForGameObject.
    if (!targetGameObjectFound) {
      _HandleNoWorldObjectForGameObject(gameObject, targetId);
    }
    
    // worldObjectSpawned is raised whether or not a requester was found.
    _OnGameObjectSpawned(gameObject, resourceName, targetId);
  }
  
  protected virtual void _AddGameObjectToWorldObject(GameObject gameObject, WorldObject worldObject) {
    worldObject.SetGameObject(gameObject);
  }
  
  private void _OnGameObjectSpawned(GameObject gameObject, string resourceName, string targetId) {
		if (worldObjectSpawned != null) {
			worldObjectSpawned(gameObject, resourceName, targetId);
		}
	}

  protected virtual void _HandleNoWorldObjectForGameObject(GameObject gameObject, string targetId) {
  }
  
  private void _HandleRemoved(WorldObject worldObjectToRemove) {
  	worldObjectToRemove.remove -= _HandleRemoved;
  	
		_allWorldObjects.Remove(worldObjectToRemove);
		
    // If A and B are waiting and A is removed, the next GameObject for that queue goes to B.
    if (_worldObjectListLookup.ContainsKey(worldObjectToRemove)) {
      _worldObjectListLookup[worldObjectToRemove].Remove(worldObjectToRemove);
      _worldObjectListLookup.Remove(worldObjectToRemove);
    }
  }
}
