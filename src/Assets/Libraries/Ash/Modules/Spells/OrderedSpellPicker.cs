/*
 * Picks spells in array order, one per StartPicking, writing the pick to SPELL_PREVIEW and
 * clearing SPELL until ForceEnd copies the preview across.
 */
using UnityEngine;

public class OrderedSpellPicker : AbstractSpellPicker {
    private DataModelString _spellPreviewModel;
    private int _currentSpellIndex;   

    public OrderedSpellPicker(GameModel gameModel, string[] availableSpells) : base(gameModel, availableSpells) {
        _spellPreviewModel = gameModel.GetDataModel<DataModelString>("SPELL_PREVIEW");
    }

    public override void StartPicking() {
        string spell = _SelectSpell();

        _spellPreviewModel.value = spell;
        _spellModel.value = null;
    }

    public override void ForceEnd() {
        _StopPicking();
    }
    
    private void _StopPicking() {
        _spellModel.value = _spellPreviewModel.value;
        isPicking = false;
    }

    /// <summary>
    /// The index stops at the last element, so once the list is used up the last spell repeats,
    /// e.g. with A, B the picks are A, B, B, B.
    /// </summary>
    protected virtual string _SelectSpell() {
        string spell = _availableSpells[_currentSpellIndex];
        if(_currentSpellIndex < _availableSpells.Length - 1) {
            _currentSpellIndex++;  
        }
        
        return spell;
    }
}
