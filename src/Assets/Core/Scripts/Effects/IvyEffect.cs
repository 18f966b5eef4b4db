/*
 * Applies an IvyBrickModifier to the piped brick through ApplyModifierEffect, but completes
 * without doing anything when that brick already has ivy.
 */
using UnityEngine;

public class IvyEffect : ApplyModifierEffect, IInjectable, ITowerInjectable
{
    private Tower _tower;


    public IvyEffect() : base(null, true, false, null)
    {
        _modifier = new IvyBrickModifier();
    }

    /// <summary>
    /// The tower is passed to the modifier, not stored in the _tower field.
    /// </summary>
    public void SetTower(Tower tower)
    {
        ((IvyBrickModifier)_modifier).SetTower(tower);
    }

    public override AbstractEffect Clone()
    {
        return new IvyEffect();
    }

    protected override void _Start()
    {
        _brick = _effectPipe.GetObject<Brick>(EffectPipe.BRICK);

        if (_brick != null && _brick.HasModifier<IvyBrickModifier>() == true)
        {
            _CompleteAndFinish();

            return;
        }

        base._Start();
    }
}
