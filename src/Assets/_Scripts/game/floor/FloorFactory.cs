using UnityEngine;

/* FloorFactory - creates the Floor of every game of a mode. The resource is the floor prefab that gets
 * spawned for it, height is how far the floor reaches below the tower's base (the camera never goes lower). */
public class FloorFactory
{
    public float height;

    public string resourceName
    {
        get;
        private set;
    }

    public FloorFactory(string resourceNameIn, float heightIn)
    {
        resourceName = resourceNameIn;
        height = heightIn;
    }

    public virtual Floor CreateFloor(GameObject container)
    {
        return new Floor(container);
    }
}
