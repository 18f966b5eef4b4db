/// <summary>
/// Applies a fresh clone of a brick modifier to the current brick, then to each later spawned
/// brick, until a repeat count runs out. It finishes when a brick is placed, or lost while not
/// physical, with the count at zero. Events from the local gameplay controller drive it:
/// SetLocalGamePlayController subscribes to them and _Cleanup unsubscribes. _Start completes at
/// once, so later effects go on while this one keeps listening. With a count of 3, the current
/// brick takes the first clone, the next two qualifying spawns take the rest, and the next
/// placement seen at zero finishes it.
/// </summary>
public class ApplyRepeatingModifierEffect : ApplyModifierEffect, IInjectable, ILocalGameInjectable
{
    private LocalGamePlayController _localGamePlayController;
    private int _repeatCount;
    /// <summary>
    /// Set by any replacement so the spawn that follows gets no modifier; any spawn clears it
    /// again.
    /// </summary>
    private bool _ignoreNextBrick;

    public ApplyRepeatingModifierEffect(AbstractBrickModifier modifier, int repeatCountIn, bool allowMultiple = true,
        bool instantIn = false, string targetIn = null) : base(modifier, allowMultiple, instantIn, targetIn)
    {
        _repeatCount = repeatCountIn;
    }

    protected override void _Cleanup()
    {
        base._Cleanup();
        if (_localGamePlayController != null)
        {
            _localGamePlayController.spawnBrick -= _HandleBrickSpawned;
            _localGamePlayController.replaceBrick -= _HandleBrickReplaced;
            _localGamePlayController.placeBrick -= _HandleBrickPlaced;
            _localGamePlayController.loseBrick -= _HandleBrickLost;
        }
    }
    public void SetLocalGamePlayController(LocalGamePlayController localGamePlayController)
    {
        _localGamePlayController = localGamePlayController;

        _localGamePlayController.spawnBrick += _HandleBrickSpawned;
        _localGamePlayController.replaceBrick += _HandleBrickReplaced;
        _localGamePlayController.placeBrick += _HandleBrickPlaced;
        _localGamePlayController.loseBrick += _HandleBrickLost;
    }

    public override AbstractEffect Clone()
    {
        return new ApplyRepeatingModifierEffect(_modifier.Clone(), _repeatCount, _allowMultiple, instant, target);
    }

    public override string ToString()
    {
        return $"ApplyRepeatingModifierEffect[{_modifier}]";
    }

    protected override void _Start()
    {
        _brick = _effectPipe.GetObject<Brick>("BRICK");
        _ApplyNextModifier(_brick);
        _OnComplete();
    }

    private void _ApplyNextModifier(Brick brick)
    {
        if (_repeatCount > 0)
        {
            // The count drops even when no brick is given, so a null brick still uses up a repeat.
            _repeatCount -= 1;
            if (brick != null)
            {
                AbstractBrickModifier modifier = _modifier.Clone();
                _ApplyModifier(brick, modifier);
            }
        }
    }

    protected override void _HandleModifierApplied(AbstractBrickModifier modifier)
    {
        // Only unsubscribes: unlike the base class, a clone's completion does not end this effect,
        // which finishes through _CheckFinished instead.
        modifier.complete -= _HandleModifierApplied;
    }

    private void _CheckFinished()
    {
        if (_repeatCount == 0)
        {
            _OnFinish();
        }
    }

    private void _HandleBrickSpawned(Brick brick)
    {
        if (!_ignoreNextBrick && brick.hasGameObject)
        {
            _ApplyNextModifier(brick);
        }
        _ignoreNextBrick = false;
    }

    private void _HandleBrickReplaced(Brick brick, bool forced)
    {
        if (forced)
        {
            // A forced replacement gives back one application, on top of the next spawn being
            // skipped.
            _repeatCount += 1;
        }
        _ignoreNextBrick = true;
    }

    private void _HandleBrickPlaced(Brick brick)
    {
        _CheckFinished();
    }

    private void _HandleBrickLost(Brick brick)
    {
        // A brick lost while not physical counts as placed, so it can still end the effect.
        if (!brick.physical)
        {
            _HandleBrickPlaced(brick);
        }
    }
}
