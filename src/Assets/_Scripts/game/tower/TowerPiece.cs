using UnityEngine;

/// <summary>
/// Caches top and width from the union of its collider bounds every Update.
/// </summary>
public class TowerPiece : TowerPart
{
    /// <summary>
    /// Both stay -1 until bounds are first computed after Init.
    /// </summary>
    private float _cachedTop = -1;
    private float _cachedWidth = -1;

    public TowerPiece(GameObject startParent = null) : base(startParent)
    {

    }

    protected override void _Init()
    {
        base._Init();

        ShowEffect("BRICK_SPAWN_POOF", true);

        _UpdateBounds();
    }

    public override void Update()
    {
        base.Update();

        _UpdateBounds();
    }

    private void _UpdateBounds()
    {
        if (!hasGameObject)
        {
            return;
        }

        // If every collider is null the extremes stay unset, and the width becomes negative
        // infinity.
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;

        Collider2D collider;
        int collidersLength = colliders.Length;
        for (int i = 0; i < collidersLength; ++i) {
            collider = colliders[i];
            if (collider != null) {
                Vector3 min = collider.bounds.min;
                Vector3 max = collider.bounds.max;
                minX = Mathf.Min(minX, min.x);
                minY = Mathf.Min(minY, min.y);
                maxX = Mathf.Max(maxX, max.x);
                maxY = Mathf.Max(maxY, max.y);
            }
        }

        // Only the top is converted into game-world space. The width stays in world units.
        Vector3 state = new Vector3(0, maxY);

        if (_gameObject != null && gameWorldTransform != null && _gameObject.transform.parent != gameWorldTransform) {
            maxY = gameWorldTransform.InverseTransformPoint(state).y;
        }

        _cachedTop = maxY;
        _cachedWidth = maxX - minX;
    }

    protected override float _GetTop()
    {
        return _cachedTop;
    }

    protected override float _GetWidth()
    {
        return _cachedWidth;
    }
}
