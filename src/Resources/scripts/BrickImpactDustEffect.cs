/*
 * Spawns dust puffs where a placed brick rests on other colliders of its layer. Once started,
 * Update counts frames and on the second frame casts rays under the brick, spawns dust at each hit
 * and finishes. The brick's remove event finishes it early, and a missing brick makes _Start
 * complete and finish at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrickImpactDustEffect : AbstractEffect, IInjectable, IPlacedBrickInjectable, IUpdatable
{
    private Brick _brick;
    private int _frame;


    public BrickImpactDustEffect() : base(false, null)
    {

    }

    protected override void _Cleanup()
    {
        if (_brick != null)
        {
            _brick.remove -= _HandleBrickRemoved;
        }
    }

    public void SetPlacedBrick(Brick brick)
    {
        _brick = brick;
    }

    public void Update()
    {
        if (_started)
        {
            _frame++;
        }

        // _frame keeps growing past 2, so this branch runs once.
        if (_frame == 2)
        {
            _SpawnDust();
            _OnFinish();
        }
    }

    protected override void _Start()
    {
        if (_brick != null)
        {
            _brick.remove += _HandleBrickRemoved;
            _OnComplete();
        }
        else
        {
            _OnComplete();
            _OnFinish();
        }
    }

    private void _SpawnDust()
    {
        List<RaycastHit2D> hits = _CheckColliderCollision(new List<Collider2D>(_brick.colliders));
        foreach (RaycastHit2D hit in hits)
        {
            GameObject dust = Singleton<ResourceManager>.instance.InstantiateByName("BRICK_IMPACT_DUST", hit.point);
            if (_brick.hasGameObject)
            {
                dust.layer = _brick.layer;
            }
        }
    }

    public override AbstractEffect Clone()
    {
        return new BrickImpactDustEffect();
    }

    private List<RaycastHit2D> _CheckColliderCollision(List<Collider2D> colliders)
    {
        var raycastDistance = 0.3f;
        var down = Vector2.down;
        var hits = new List<RaycastHit2D>();

        // Each collider's bottom edge is swept left to right with short downward rays; hits on the
        // brick's own colliders are ignored.
        foreach (var col in colliders)
        {
            bool hit = false;
            var point = col.bounds.min;
            while (point.x <= col.bounds.max.x)
            {
                // The mask 1 << layer limits hits to colliders on the brick's own layer.
                RaycastHit2D raycastHit = Physics2D.Raycast(point, down, raycastDistance, (1 << _brick.layer));
                if (raycastHit.collider != null && !colliders.Contains(raycastHit.collider))
                {
                    hit = true;
                    hits.Add(raycastHit);
                }
                // Steps are 0.1 until this collider gets its first hit, then 0.5. For a collider
                // spanning x 0 to 1 with a first hit at 0.2, the next ray goes at 0.7 and the
                // sweep stops past 1.0.
                point.x += hit ? 0.5f : 0.1f;
            }
        }

        return hits;
    }

    private void _HandleBrickRemoved(WorldObject worldObject)
    {
        _OnFinish();
    }
}
