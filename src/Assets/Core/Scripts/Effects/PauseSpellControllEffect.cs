/*
 * Pauses the injected SpellControl when one is present and completes at once. The constructor
 * passes false, so it is always queued rather than instant.
 */
using UnityEngine;

public class PauseSpellControlEffect : AbstractEffect, ISpellControlInjectable, IInjectable
{
    private SpellControl _spellControl;


    public PauseSpellControlEffect() : base(false, null)
    {

    }

    public void SetSpellControl(SpellControl spellControl)
    {
        _spellControl = spellControl;
    }

    public override AbstractEffect Clone()
    {
        return new PauseSpellControlEffect();
    }

    protected override void _Start()
    {
        if (_spellControl != null)
        {
            _spellControl.Pause();
        }

        _CompleteAndFinish();
    }
}
