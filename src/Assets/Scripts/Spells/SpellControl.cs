/*
 * Casts the stored normal or dark spell on activation and raises the cast event with the spell
 * name. Both methods check in the same order: a debug list of instant spells wins unless paused,
 * then an open spell picker is ended instead of casting, then the stored spell is cast unless
 * paused. Casting one kind marks it USED_SPELL and clears the other kind.
 */
using System;

public class SpellControl {
  private DataModelString _spellModel;
  private DataModelString _spellModelDark;
  private AbstractSpellPicker _spellPicker;

  private bool _paused;

  public SpellControl(DataModelString spellModel, DataModelString spellModelDark, AbstractSpellPicker spellPicker) {
    _spellModel = spellModel;
    _spellModelDark = spellModelDark;
    _spellPicker = spellPicker;
  }

  public event Action<string> cast;

  public void Activate() {
    string[] debugInstantSpells = Settings.debug.instantSpell;
    if (debugInstantSpells != null && !_paused) {
      // The shared index keeps counting across calls, so a list of three entries cycles 0, 1, 2, 0
      // over successive activations.
      _OnCast(debugInstantSpells[DebugSettings._INSTANT_SPELL_INDEX++  % debugInstantSpells.Length]);
      return;
    }

    if (_spellPicker != null && _spellPicker.isPicking) {
      _spellPicker.ForceEnd();
      return;
    }

    // An empty value or the USED_SPELL marker means nothing to cast; while paused the spell stays
    // stored.
    if (!string.IsNullOrEmpty(_spellModel.value) && _spellModel.value != "USED_SPELL") {
      if (!_paused) {
        _OnCast(_spellModel.value);
        _spellModel.value = "USED_SPELL";
        if (_spellModelDark != null) {
          _spellModelDark.value = null;
        }
      }
    }
  }

  public void ActivateDark() {
    string[] debugInstantSpells = Settings.debug.instantSpell;
    if (debugInstantSpells != null && !_paused) {
      _OnCast(debugInstantSpells[DebugSettings._INSTANT_SPELL_INDEX++  % debugInstantSpells.Length]);
      return;
    }

    if (_spellPicker != null && _spellPicker.isPicking) {
      _spellPicker.ForceEnd();
      return;
    }

    if (_spellModelDark != null && !string.IsNullOrEmpty(_spellModelDark.value) && _spellModelDark.value != "USED_SPELL") {
      if (!_paused) {
        _OnCast(_spellModelDark.value);
        _spellModel.value = null;
        _spellModelDark.value = "USED_SPELL";
      }
    }
  }

  public void Pause() {
    _paused = true;
  }

  public void Resume() {
    _paused = false;
  }

  private void _OnCast(string spellName) {
    if (cast != null) {
      cast(spellName);
    }
  }
}
