/*
 * Resumes the injected SpellControl when one is present and completes at once. The constructor
 * makes it a queued, non-instant effect.
 */
using UnityEngine;

public class ResumeSpellControlEffect : AbstractEffect, ISpellControlInjectable, IInjectable
{
    private SpellControl _spellControl;


    public ResumeSpellControlEffect() : base(false, null)
    {

    }

    public void SetSpellControl(SpellControl spellControl)
    {
        _spellControl = spellControl;
    }

    public override AbstractEffect Clone()
    {
        return new ResumeSpellControlEffect();
    }

    protected override void _Start()
    {
        if (_spellControl != null)
        {
            _spellControl.Resume();
        }

        _CompleteAndFinish();
    }
}
