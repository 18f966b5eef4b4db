/*
 * Counterpart of PauseGamePlayControllerEffect: it resumes the injected local gameplay controller
 * when one was set, then completes and finishes immediately so the queue continues.
 */
using UnityEngine;

public class ResumeGamePlayControllerEffect : AbstractEffect, ILocalGameInjectable, IInjectable
{
    private LocalGamePlayController _localGamePlayController;


    public ResumeGamePlayControllerEffect(bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
    {

    }

    public void SetLocalGamePlayController(LocalGamePlayController localGamePlayController)
    {
        _localGamePlayController = localGamePlayController;
    }

    public override AbstractEffect Clone()
    {
        return new ResumeGamePlayControllerEffect(instant, target);
    }

    protected override void _Start()
    {
        if (_localGamePlayController != null)
        {
            _localGamePlayController.Resume();
        }

        _CompleteAndFinish();
    }
}
