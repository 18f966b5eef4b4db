/*
 * Makes a brick vanish. _Start spawns an explosion particle at the brick on the brick's layer,
 * hides its graphic and completes. Update then adds up elapsed time and, after 0.7, removes the
 * brick, drops it from the tower's parts and finishes. A brick without a game object completes and
 * finishes straight away.
 */
using UnityEngine;

public class BrickDisappearEffect : AbstractEffect, IBrickInjectable, IInjectable, ITowerInjectable, IUpdatable
{
    private const float _BRICK_DESTROY_DELAY = 0.7f;
    private Brick _brick;
    private Tower _tower;
    private ParticleSystem _particle;
    private float _timer;

    public BrickDisappearEffect(bool instantIn = false) : base(instantIn)
    {

    }

    public override AbstractEffect Clone()
    {
        return new BrickDisappearEffect(instant);
    }

    public void SetTower(Tower tower)
    {
        _tower = tower;
    }

    public void SetBrick(Brick brick)
    {
        _brick = brick;
    }

    public void Update()
    {
        if (_started && !_finished)
        {
            _timer += Time.deltaTime;
            if (_timer >= _BRICK_DESTROY_DELAY)
            {
                _brick.Remove(false);
                // The brick is also taken out of towerParts so the tower no longer lists it.
                _tower.towerParts.Remove(_brick);
                _OnFinish();
            }
        }
    }

    protected override void _Start()
    {
        if (_brick.hasGameObject)
        {
            GameObject explosion = Singleton<ResourceManager>.instance.InstantiateByName("EXPLOSION_PARTICLE", _brick.globalPosition);
            explosion.SetLayerRecursively(_brick.layer);

            _brick.HideGraphic();

            _timer = 0f;
            _OnComplete();
        }
        else
        {
            _CompleteAndFinish();
        }
    }
}
