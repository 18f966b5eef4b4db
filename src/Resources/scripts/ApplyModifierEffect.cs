/*
 * Attaches a brick modifier to the brick stored under the "BRICK" key of the effect pipe, and
 * keeps running until that modifier raises complete. The pipe, game controller and world id come
 * in through the setters before _Start runs. _Start hands the world id to the modifier when it
 * accepts one, then _ApplyModifier injects the modifier and applies it. When the pipe holds no
 * brick, the effect completes and finishes at once. It does the same when multiples are disallowed
 * and the brick already has a modifier of the same runtime type.
 */
using System.Reflection;

public class ApplyModifierEffect : AbstractEffect, IEffectPipeInjectable, IGameControllerInjectable, IInjectable, IWorldIdInjectable
{
    protected EffectPipe _effectPipe;
    protected Brick _brick;
    protected AbstractBrickModifier _modifier;
    protected AbstractGameController _gameController;
    /// <summary>
    /// When false, a brick that already carries a modifier of the same runtime type is left
    /// untouched.
    /// </summary>
    protected bool _allowMultiple;
    private int _worldID;

    public ApplyModifierEffect(AbstractBrickModifier modifier, bool allowMultiple = true, bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
    {
        _modifier = modifier;
        _allowMultiple = allowMultiple;
    }

    protected override void _Cleanup()
    {
        if (_modifier != null)
        {
            _modifier.complete -= _HandleModifierApplied;
        }
    }

    public void SetEffectPipe(EffectPipe effectPipe)
    {
        _effectPipe = effectPipe;
    }

    public void SetGameController(AbstractGameController gameController)
    {
        _gameController = gameController;
    }

    public void SetWorldId(int worldID)
    {
        _worldID = worldID;
    }

    public override AbstractEffect Clone()
    {
        return new ApplyModifierEffect(_modifier.Clone(), _allowMultiple, instant, target);
    }

    public override string ToString()
    {
        return $"ApplyModifierEffect[{_modifier}]";
    }

    protected override void _Start()
    {
        _brick = _effectPipe.GetObject<Brick>("BRICK");
        if (_brick != null)
        {
            if (_modifier is IWorldIdInjectable)
            {
                ((IWorldIdInjectable)_modifier).SetWorldId(_worldID);
            }

            if (!_ApplyModifier(_brick, _modifier))
            {
                _CompleteAndFinish();
            }
        }
        else
        {
            _CompleteAndFinish();
        }
    }

    protected bool _ApplyModifier(Brick brick, AbstractBrickModifier modifier)
    {
        if (!_allowMultiple)
        {
            // HasModifier is generic, so reflection closes it over the modifier's concrete runtime
            // type rather than AbstractBrickModifier.
            MethodInfo getHasModifierMethod = typeof(Brick).GetMethod("HasModifier");
            MethodInfo hasModifierMethod = getHasModifierMethod.MakeGenericMethod(_modifier.GetType());
            if ((bool)hasModifierMethod.Invoke(brick, null))
            {
                return false;
            }
        }

        // Subscribing before ApplyModifier means a modifier that completes during the apply call
        // is still heard.
        modifier.complete += _HandleModifierApplied;
        _gameController.Inject(modifier);
        brick.ApplyModifier(modifier);
        return true;
    }

    protected virtual void _HandleModifierApplied(AbstractBrickModifier modifier)
    {
        _CompleteAndFinish();
    }
}
