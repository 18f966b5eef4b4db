/*
 * Spreads grass from the brick just placed. That brick and every brick within a radius of 5 get a
 * GrassyBrickModifier whose start delay grows with distance, so farther bricks start later. Bricks
 * that are already grassy are skipped, and the effect completes within _Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrassyEffect : AbstractEffect, IEffectPipeInjectable, IGameControllerInjectable, IInjectable, ITowerInjectable
{
    private const float _GRASS_RADIUS = 5f;
    private const float _DELAY_PER_DISTANCE = 0.1f;

    private Tower _tower;
    private EffectPipe _effectPipe;
    private AbstractGameController _gameController;
    private Brick _brick;


    public GrassyEffect() : base(false, null)
    {

    }

    public void SetTower(Tower tower)
    {
        _tower = tower;
    }

    public void SetEffectPipe(EffectPipe effectPipe)
    {
        _effectPipe = effectPipe;
    }

    public void SetGameController(AbstractGameController gameController)
    {
        _gameController = gameController;
    }

    public override AbstractEffect Clone()
    {
        return new GrassyEffect();
    }

    protected override void _Start()
    {
        _brick = _effectPipe.GetObject<Brick>(EffectPipe.BRICK);

        // Runs before the null check because _AddGrassModifier ignores a null brick.
        _AddGrassModifier(_brick, 0);

        if (_brick != null) 
        {
            // The search uses the local position, while the delays use the distance between global
            // positions.
            List<TowerPart> towerParts = _tower.GetTowerPartsInRadius(_brick.localPosition, _GRASS_RADIUS);     

            foreach (TowerPart towerPart in towerParts)
            {
                if (towerPart is Brick)
                {
                    Brick brick = (Brick)towerPart;

                    _AddGrassModifier(brick, (_brick.globalPosition - brick.globalPosition).magnitude);
                }
            }
        }

        _CompleteAndFinish();
    }  

    private void _AddGrassModifier(Brick brick, float distance)
    {
        if (brick != null && brick.HasModifier<GrassyBrickModifier>() == false) 
        {
            // The delay is 0.1 per unit of distance: a brick 3 units away gets 0.3, and the placed
            // brick gets 0.
            float delay = distance * _DELAY_PER_DISTANCE;

            GrassyBrickModifier modifier = new GrassyBrickModifier(delay);

            _gameController.Inject(modifier);
            brick.ApplyModifier(modifier);
        }
    }
}
