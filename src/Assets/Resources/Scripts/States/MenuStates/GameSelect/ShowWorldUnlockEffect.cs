/*
 * Sequences a world reveal on a LevelDisplay as one effect. _Start subscribes to worldMoveComplete
 * and scrolls to the world; the move handler then swaps to worldUnlockComplete and plays the
 * unlock, and that handler finishes the effect. Each handler unsubscribes itself, and _Cleanup
 * removes both in case the effect ends part way.
 */
using UnityEngine;

/// <summary>
/// Animates the world unlock process
/// </summary>
public class ShowWorldUnlockEffect : AbstractEffect
{
    private LevelDisplay _levelDisplay;
    private WorldModel _world;

    public ShowWorldUnlockEffect(LevelDisplay levelDisplay,
                                 WorldModel world)
        : base()
    {
        _levelDisplay = levelDisplay;
        _world = world;
    }

    protected override void _Cleanup()
    {
        if (_levelDisplay != null)
        {
            _levelDisplay.worldMoveComplete -= _HandleAnimationComplete;
            _levelDisplay.worldUnlockComplete -= _HandleWorldUnlockComplete;
        }

        base._Cleanup();
    }

    protected override void _Start()
    {
        _levelDisplay.worldMoveComplete += _HandleAnimationComplete;
        _levelDisplay.GoToWorld(_world);
    }

    private void _HandleAnimationComplete()
    {
        _levelDisplay.worldMoveComplete -= _HandleAnimationComplete;

        _levelDisplay.worldUnlockComplete += _HandleWorldUnlockComplete;
        _levelDisplay.UnlockWorld(_world);
    }

    private void _HandleWorldUnlockComplete()
    {
        _levelDisplay.worldUnlockComplete -= _HandleWorldUnlockComplete;
        _CompleteAndFinish();
    }
}
