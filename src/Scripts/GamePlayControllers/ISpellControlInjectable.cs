public interface ISpellControlInjectable : IInjectable
{
    void SetSpellControl(SpellControl spellControl);
}
