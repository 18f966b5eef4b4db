/*
 * Spawns the spawn-poof particle at a newly spawned brick's position, then completes and finishes
 * in the same call; the poof takes the brick's layer when the brick has a game object.
 */
using UnityEngine;

public class BrickSpawnedParticleEffect : AbstractEffect, IInjectable, ISpawnedBrickInjectable
{
    private Brick _spawnedBrick;

    public BrickSpawnedParticleEffect(bool instantIn = false) : base(instantIn)
    {
    }

    public override AbstractEffect Clone()
    {
        return new BrickSpawnedParticleEffect(instant);
    }

    public void SetSpawnedBrick(Brick brick)
    {
        _spawnedBrick = brick;
    }

    protected override void _Start()
    {
        GameObject poof = Singleton<ResourceManager>.instance.InstantiateByName("BRICK_SPAWN_POOF", _spawnedBrick.globalPosition);
        if (_spawnedBrick.hasGameObject)
        {
            poof.SetLayerRecursively(_spawnedBrick.layer);
        }
        _CompleteAndFinish();
    }
}
