using UnityEngine;

/* Floor - the ground a tower is built on. Its "Collider" child holds the colliders bricks land on. */
public class Floor : TowerPart
{
    public Floor(GameObject startParent = null) : base(startParent)
    {
    }

    protected override void _Init()
    {
        base._Init();

        // The floor never moves: make sure no physics body drags it down.
        if (_hasRigidBody)
        {
            _rigidBody.isKinematic = true;
            _rigidBody.velocity = Vector2.zero;
        }
    }

    protected override float _GetTop()
    {
        float minX, minY, maxX, maxY;
        return _GetLocalBounds(out minX, out minY, out maxX, out maxY) ? maxY : y;
    }

    protected override float _GetBottom()
    {
        float minX, minY, maxX, maxY;
        return _GetLocalBounds(out minX, out minY, out maxX, out maxY) ? minY : y;
    }

    protected override float _GetWidth()
    {
        float minX, minY, maxX, maxY;
        return _GetLocalBounds(out minX, out minY, out maxX, out maxY) ? maxX - minX : 0f;
    }

    protected override float _GetHeight()
    {
        float minX, minY, maxX, maxY;
        return _GetLocalBounds(out minX, out minY, out maxX, out maxY) ? maxY - minY : 0f;
    }

    // Bounds of all solid floor colliders, in the space of the floor's parent (the game world).
    private bool _GetLocalBounds(out float minX, out float minY, out float maxX, out float maxY)
    {
        minX = minY = float.MaxValue;
        maxX = maxY = float.MinValue;

        if (!hasGameObject || colliders == null)
        {
            return false;
        }

        Transform parentTransform = _gameObject.transform.parent;
        bool found = false;

        foreach (Collider2D collider in colliders)
        {
            if (collider == null || collider.isTrigger)
            {
                continue;
            }

            Vector3 min = collider.bounds.min;
            Vector3 max = collider.bounds.max;

            if (parentTransform != null)
            {
                min = parentTransform.InverseTransformPoint(min);
                max = parentTransform.InverseTransformPoint(max);
            }

            minX = Mathf.Min(minX, Mathf.Min(min.x, max.x));
            maxX = Mathf.Max(maxX, Mathf.Max(min.x, max.x));
            minY = Mathf.Min(minY, Mathf.Min(min.y, max.y));
            maxY = Mathf.Max(maxY, Mathf.Max(min.y, max.y));
            found = true;
        }

        return found;
    }
}
