/*
 * Pairs a resource id with its prefab as a value type, so each copy carries its own two fields.
 */
using UnityEngine;

// @formatter:off
public struct BrickSpawnStruct
{
    public BrickSpawnStruct(string resourceIdIn, GameObject prefabIn)
    {
        resourceId = resourceIdIn;
        prefab = prefabIn;
    }

    public string resourceId;
    public GameObject prefab;
}
