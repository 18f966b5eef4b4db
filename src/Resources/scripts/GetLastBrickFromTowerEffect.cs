/// <summary>
/// Looks up the tower's last brick, passing the excluded modifier types to Tower.GetLastBrick. It
/// stores the result in the effect pipe under "BRICK" for later effects, then completes and
/// finishes. Clones share the same exclusion array.
/// </summary>
public class GetLastBrickFromTowerEffect : AbstractEffect, IEffectPipeInjectable, IInjectable, ITowerInjectable
{
    private System.Type[] _excludingBrickModifiers;
    private Tower _tower;
    private EffectPipe _effectPipe;

    public GetLastBrickFromTowerEffect(System.Type[] excludingBrickModifiers = null) : base (false)
    {
        _excludingBrickModifiers = excludingBrickModifiers;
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
        return new GetLastBrickFromTowerEffect(_excludingBrickModifiers);
    }

    protected override void _Start()
    {
        Brick brick = _tower.GetLastBrick(_excludingBrickModifiers);
        _effectPipe.SetObject("BRICK", brick);
        _CompleteAndFinish();
    }
}
