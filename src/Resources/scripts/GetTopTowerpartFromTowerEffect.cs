/*
 * Finds the highest tower part near the tower and stores it in the effect pipe under "TOWER_PART".
 * It queries parts within a radius equal to the tower rect's width around the rect's center, skips
 * bricks that carry a GhostsBrickModifier, and keeps the part with the greatest top; ties keep the
 * first one met. With no candidate, the tower's floor is stored instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetTopTowerpartFromTowerEffect : AbstractEffect, IEffectPipeInjectable, IInjectable, ITowerInjectable
{
    private Tower _tower;
    private EffectPipe _effectPipe;

    public GetTopTowerpartFromTowerEffect() : base(false)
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

    public override AbstractEffect Clone()
    {
        return new GetTopTowerpartFromTowerEffect();
    }

    protected override void _Start()
    {
        Rect towerRect = new Rect();
        _tower.GetTowerRect(out towerRect, 3);
        List<TowerPart> towerPartsInRadius = _tower.GetTowerPartsInRadius(towerRect.center, towerRect.width);

        TowerPart topTowerpart = null;

        if (towerPartsInRadius.Count > 0)
        {
            for (int i = 0; i < towerPartsInRadius.Count; i++)
            {
                var towerpart = towerPartsInRadius[i];
                // Ghost bricks never count as the top, even when they are the highest part.
                if (!(towerpart is Brick && ((Brick)towerpart).HasModifier<GhostsBrickModifier>()))
                {
                    if (topTowerpart == null || towerpart.top > topTowerpart.top)
                    {
                        topTowerpart = towerpart;
                    }
                }
            }
        }

        if (topTowerpart == null)
        {
            topTowerpart = _tower.floor;
        }

        _effectPipe.SetObject("TOWER_PART", topTowerpart);
        _CompleteAndFinish();
    }
}
