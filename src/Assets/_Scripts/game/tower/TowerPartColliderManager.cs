using System.Collections.Generic;
using UnityEngine;

/* TowerPartColliderManager - finds the TowerPart a collider belongs to (e.g. the one a ray or a brick hit). */
public static class TowerPartColliderManager
{
    private static Dictionary<Collider2D, TowerPart> _towerPartsByCollider = new Dictionary<Collider2D, TowerPart>();

    public static void RegisterTowerPart(Collider2D[] colliders, TowerPart towerPart)
    {
        if (colliders == null)
        {
            return;
        }

        foreach (Collider2D collider in colliders)
        {
            if ((object)collider != null)
            {
                _towerPartsByCollider[collider] = towerPart;
            }
        }
    }

    public static void ClearColliders(Collider2D[] colliders)
    {
        if (colliders == null)
        {
            return;
        }

        foreach (Collider2D collider in colliders)
        {
            if ((object)collider != null)
            {
                _towerPartsByCollider.Remove(collider);
            }
        }
    }

    public static TowerPart GetTowerPart(Collider2D collider)
    {
        if ((object)collider == null)
        {
            return null;
        }

        TowerPart towerPart;
        if (_towerPartsByCollider.TryGetValue(collider, out towerPart))
        {
            // A part whose game object is gone no longer owns its colliders
            if (!towerPart.hasGameObject)
            {
                _towerPartsByCollider.Remove(collider);
                return null;
            }
            return towerPart;
        }

        return null;
    }
}
