/*
 * Spawns GameObjects locally and hands them straight to _Spawned, so each request is matched
 * within the same call. Spawn instantiates a brick prefab when the name is a known brick and
 * otherwise instantiates the resource by name. It then applies the scale and layers and removes
 * the network components.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalWorldObjectSpawner: AbstractWorldObjectSpawner {
  protected Dictionary<string, BrickSpawnStruct> _brickPrefabs;

  public LocalWorldObjectSpawner() {
  	_brickPrefabs = BrickHelper.GetBrickPrefabs();
  }

  public GameObject Spawn(string resourceName, Vector3 position, int layer, int colliderLayer, Vector3 scale) {
  	GameObject spawnedObject;
  	
  	// Brick prefabs are looked up first, and any other name goes to ResourceManager.
  	if (_brickPrefabs.ContainsKey(resourceName)) {
  		BrickSpawnStruct brickSpawnstruct = _brickPrefabs[resourceName];
  		spawnedObject = (GameObject)GameObject.Instantiate(brickSpawnstruct.prefab, position, Quaternion.Euler(Vector3.zero));
  	} else {
	    spawnedObject = ResourceManager.instance.InstantiateByName(resourceName, position);
  	}
  	
  	// The scale is set as given, so a zero vector yields a zero-size object.
  	spawnedObject.transform.localScale = scale;
  	// A layer of -1 leaves the prefab's layers unchanged; the non-collider and collider layers are
  	// set separately.
  	if (layer != -1) {
  	  WBTools.SetLayerRecursively(spawnedObject, layer, WBTools.LayerType.NON_COLLIDER);
  	}
  	if (colliderLayer != -1) {
  	  WBTools.SetLayerRecursively(spawnedObject, colliderLayer, WBTools.LayerType.COLLIDER);
  	}

    // NetworkObject and both syncers are removed so the local copy carries none of them; Unity's
    // Destroy takes effect at the end of the frame, so the components still exist right after this
    // call.
    var networkObject = spawnedObject.GetComponent<NetworkObject>();
    if (networkObject != null) GameObject.Destroy(networkObject);
    
		var transformSyncer = spawnedObject.GetComponent<NetworkTransformSyncer>();
		if (transformSyncer != null) GameObject.Destroy(transformSyncer);
		
		var scaleSyncer = spawnedObject.GetComponent<NetworkScaleSyncer>();
		if (scaleSyncer != null) GameObject.Destroy(scaleSyncer);
		
		return spawnedObject;
  }

  protected override void _Spawn(string resourceName, string targetId, Vector3 position, int layer, int colliderLayer, Vector3 scale) {
  	GameObject gameObject = Spawn(resourceName, position, layer, colliderLayer, scale);
    _Spawned(resourceName, gameObject, targetId);
  }
}
