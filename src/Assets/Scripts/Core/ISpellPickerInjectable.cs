public interface ISpellPickerInjectable : IInjectable
{
    void SetSpellPicker(AbstractSpellPicker spellPicker);
}
