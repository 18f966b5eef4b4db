/*
 * Pauses the injected local gameplay controller, if one was set, then completes and finishes in
 * the same call, so a queue moves straight on to the next effect.
 */
using UnityEngine;

public class PauseGamePlayControllerEffect : AbstractEffect, ILocalGameInjectable, IInjectable
{
    private LocalGamePlayController _localGamePlayController;


    public PauseGamePlayControllerEffect(bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
    {

    }

    public void SetLocalGamePlayController(LocalGamePlayController localGamePlayController)
    {
        _localGamePlayController = localGamePlayController;
    }

    public override AbstractEffect Clone()
    {
        return new PauseGamePlayControllerEffect(instant, target);
    }

    protected override void _Start()
    {
        if (_localGamePlayController != null)
        {
            _localGamePlayController.Pause();
        }

        _CompleteAndFinish();
    }
}
