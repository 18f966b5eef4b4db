using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class BrickHelper 
{
	/// <summary>
	/// 90 / 15 gives 6 rotated triggers per direction, at 15, 30, …, 90 degrees.
	/// </summary>
	private const float _DEGREES_BETWEEN_BRICK_TRIGGERS = 15;
	private const float _PREFAB_MARGIN = 5;
	/// <summary>
	/// Each normal or mystery brick starts with 4 pooled trigger sets.
	/// </summary>
	private const float _ROTATED_TRIGGER_POOL_SIZE_PER_BRICK = 4;

	/// <summary>
	/// These must be assigned before the first prefab lookup or spawn, which builds the prefabs
	/// from them.
	/// </summary>
	public static string[] NORMAL_BRICKS;
	public static string[] MYSTERY_BRICKS;
	public static string[] ROOFS;

	private static Dictionary<string, BrickSpawnStruct> _allBrickPrefabs;
	private static Dictionary<string, List<GameObject>> _rotatedTriggerPool = new Dictionary<string, List<GameObject>>();
	
	private static GameObject _prefabHolder;
	private static int _prefabIndex = 0;
	
	public static Dictionary<string, BrickSpawnStruct> GetBrickPrefabs()
	{
		if(_allBrickPrefabs == null)
		{
			_InitBrickPrefabs();
		}

		// We copy the dictionary to make sure if they add or remove from the dictionary, we don't screw up our pool
		Dictionary<string, BrickSpawnStruct> allPrefabs = new Dictionary<string, BrickSpawnStruct>(_allBrickPrefabs);
		return allPrefabs;
	}

	/// <summary>
	/// Returns null when no prefab carries the given asset id.
	/// </summary>
	public static GameObject SpawnBrick(Vector3 position, NetworkHash128 assetId)
	{
		if(_allBrickPrefabs == null)
		{
			_InitBrickPrefabs();
		}

		foreach(BrickSpawnStruct spawnStruct in _allBrickPrefabs.Values)
		{
			NetworkIdentity identity = spawnStruct.prefab.GetComponent<NetworkIdentity>();
			if(identity.assetId.Equals(assetId))
			{
				return (GameObject)MonoBehaviour.Instantiate(spawnStruct.prefab,position,Quaternion.identity);
			}
		}

		return null;
	}

	public static void UnSpawnBrick(GameObject spawned)
	{
		
	}

	public static void RemoveBrick (GameObject brickObject, bool countAsBrickLost)
	{
		// The object is deactivated before destruction so it leaves play this frame, even where
		// Destroy is deferred to the end of the frame.
		if (MonoBehaviourSingleton<NetManager>.exists && MonoBehaviourSingleton<NetManager>.instance.connected)
		{
			NetworkBrick networkBrick = brickObject.GetComponent<NetworkBrick>();

			// When connected via network, remove brick will generally be called on the server and take care of syncing the remove to clients
			if(networkBrick != null)
			{
				brickObject.SetActive(false);
				networkBrick.Remove(countAsBrickLost);
			}
			// Otherwise, if not a NetworkBrick, this is an extraneous non-spawnable brick, so we don't need to worry except instantly destroy it
			else
			{
				brickObject.SetActive(false);
				// Destroyed immediately, since a non-networked brick has no remote copies to sync
				// with.
				MonoBehaviour.DestroyImmediate(brickObject);
			}
		}
		else
		{
			brickObject.SetActive(false);
			MonoBehaviour.Destroy(brickObject);
		}
	}
	
	/// <summary>
	/// Returns null for ids with no pool, such as roofs.
	/// </summary>
	public static GameObject GetTriggers(string resourceId)
	{	
		if(!_rotatedTriggerPool.ContainsKey(resourceId))
		{
			return null;
		}

		List<GameObject> pool = _rotatedTriggerPool[resourceId];
		// An empty pool grows by one on demand, so callers always get a trigger set for a pooled
		// id.
		if(pool.Count == 0)
		{
			//Create a spawn for that trigger, since we ordinarily would have done so at init
			GameObject asset = _allBrickPrefabs[resourceId].prefab;
			pool.Add(_CreateRotationTriggers(asset, _DEGREES_BETWEEN_BRICK_TRIGGERS));
		}

		// Taken out of the pool until handed back through ReturnTriggers.
		GameObject nextTrigger = pool[0];
		pool.RemoveAt(0);
		return nextTrigger;
	}

	public static void ReturnTriggers(GameObject triggerObject, string resourceId)
	{
		// Tag and layer are reset so a pooled set carries nothing from its last brick. resourceId
		// must already have a pool, or the dictionary indexer throws.
		WBTools.SetTagAndLayerRecursively(triggerObject, "Untagged", LayerMask.NameToLayer("Default"), WBTools.LayerType.ANY);
		_rotatedTriggerPool[resourceId].Add(triggerObject);
	}

	// -----------------------------------------
	// INIT
	// -----------------------------------------	
	private static void _InitBrickPrefabs()
	{
		// Dictionary.Add throws if a name appears twice across NORMAL_BRICKS, MYSTERY_BRICKS and
		// ROOFS.
		if(_allBrickPrefabs == null)
		{
			_allBrickPrefabs = new Dictionary<string, BrickSpawnStruct>();
			
			_prefabHolder = new GameObject();

			_prefabHolder.name = "BrickPrefabHolder";
			// An inactive holder keeps prefabs out of the scene's update and physics while they
			// can still be cloned. DontDestroyOnLoad keeps them across scene loads.
			_prefabHolder.SetActive(false);
			GameObject.DontDestroyOnLoad(_prefabHolder);

			for(int i = 0; i < NORMAL_BRICKS.Length; i++)
			{
				_allBrickPrefabs.Add(NORMAL_BRICKS[i], new BrickSpawnStruct(NORMAL_BRICKS[i], _CreateBrickPrefab(_prefabHolder, NORMAL_BRICKS[i], true)));
			}

			for(int i = 0; i < MYSTERY_BRICKS.Length; i++)
			{
				_allBrickPrefabs.Add(MYSTERY_BRICKS[i], new BrickSpawnStruct(MYSTERY_BRICKS[i], _CreateBrickPrefab(_prefabHolder, MYSTERY_BRICKS[i], true)));
			}

			for(int i = 0; i < ROOFS.Length; i++)
			{
				// Don't need triggers for the roof
				_allBrickPrefabs.Add(ROOFS[i], new BrickSpawnStruct(ROOFS[i], _CreateBrickPrefab(_prefabHolder, ROOFS[i], false)));
			}
		}
	}

	/// <summary>
	/// Don't pass NetworkHash128 asset ID. You can optionally set it after the Instantiate call.
	/// </summary>
	/// <returns>The brick prefab.</returns>
	/// <param name="container">Container.</param>
	/// <param name="resourceName">Resource name.</param>
	/// <param name="createRotationTriggers">If set to <c>true</c> create rotation triggers.</param>
	private static GameObject _CreateBrickPrefab(GameObject container, string resourceName, bool createRotationTriggers)
	{
        GameObject brick = Singleton<ResourceManager>.instance.InstantiateByName(resourceName);

		brick.name = resourceName;

        if (createRotationTriggers)
        {
            // Create trigger pool for that asset ID
            if (!_rotatedTriggerPool.ContainsKey(resourceName))
            {
                _rotatedTriggerPool[resourceName] = new List<GameObject>();
            }

            for (int i = 0; i < _ROTATED_TRIGGER_POOL_SIZE_PER_BRICK; i++)
            {
                GameObject trigger = _CreateRotationTriggers(brick, _DEGREES_BETWEEN_BRICK_TRIGGERS);
                trigger.transform.parent = container.transform;
                _rotatedTriggerPool[resourceName].Add(trigger);
            }
        }

		BrickMovementController brickMovementController = brick.AddComponent<BrickMovementController>();
		brickMovementController.Init();
		brick.transform.parent = container.transform;
		
		// HACK: If prefab's holder position is all zeroes, we get an assertion failure when we instantiate, so stagger on the y axis
		brick.transform.localPosition = new Vector3(0,_prefabIndex*_PREFAB_MARGIN,0);
		// Example: the third prefab built sits at local y = 2 * 5 = 10.
		_prefabIndex++;

		return brick;
	}

	private static GameObject _CreateRotationTriggers(GameObject brickObject, float degrees)
	{
		// The brick prefab must have a child named "Collider" to copy from.
		GameObject originalCollisionShape = WBTools.FindChildByName(brickObject,"Collider");

		GameObject triggerObject = new GameObject();
		triggerObject.name = brickObject.name + " - Rotated Triggers";
		Rigidbody2D physicsBody=triggerObject.AddComponent<Rigidbody2D>();
		physicsBody.gravityScale=0;
		physicsBody.isKinematic=true;
	
		// Truncates, so a step that does not divide 90 evenly drops the remainder.
		int amount = (int)(90 / degrees);

		GameObject left = new GameObject();
		left.name="TriggersRotateLeft";
		left.transform.parent = triggerObject.transform;

		GameObject right = new GameObject();
		right.name="TriggersRotateRight";
		right.transform.parent = triggerObject.transform;

		_CreateRotatedTriggers(left, originalCollisionShape, degrees, amount);
		// The right side uses the negative angle, giving mirrored triggers from -15 to -90
		// degrees.
		_CreateRotatedTriggers(right, originalCollisionShape, -degrees, amount);
		
		return triggerObject;
	}


	private static void _CreateRotatedTriggers(GameObject container, GameObject originalCollisionShape, float degrees, int amount)
	{
		for(int i = 0; i < amount; i++)
		{
			// Example: with degrees 15, i = 0..5 gives 15, 30, 45, 60, 75, 90.
			GameObject triggerObject = MonoBehaviour.Instantiate(originalCollisionShape, new Vector3(0,0,0), Quaternion.Euler(0, 0, degrees + (i*degrees))) as GameObject;
            Collider2D[] colliders = triggerObject.GetComponentsInChildren<Collider2D>();
            foreach (Collider2D collider in colliders)
            {
                collider.isTrigger = true;
                collider.gameObject.AddComponent<TriggerHandler>();
            }
            triggerObject.AddComponent<CombinedTrigger>();
			triggerObject.transform.parent = container.transform;
			triggerObject.transform.localPosition = new Vector3(0,0,0);
		}
	}
}
