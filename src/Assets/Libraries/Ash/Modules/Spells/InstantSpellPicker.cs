/*
 * Picks a light spell at random, plus an optional dark spell, and publishes them first as previews
 * and then, on ForceEnd, as the final picks. StartPicking writes the random choice to
 * SPELL_PREVIEW and a dark choice to SPELL_DARK_PREVIEW while clearing SPELL and SPELL_DARK.
 * ForceEnd copies the previews into the final models and remembers the light spell so the next
 * pick avoids repeating it. Subclasses replace the pool via _SetAvailableSpells and supply dark
 * spells through _UpdateDarkSpells.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstantSpellPicker : AbstractSpellPicker {
    protected DataModelString _spellPreviewModel;
    protected DataModelString _spellDarkModel;
    protected DataModelString _spellDarkPreviewModel;

    protected string[] _darkSpells;

    protected List<string> _spellsRandomBag = new List<string>();
    /// <summary>
    /// Each distinct name once; its count decides whether repeat avoidance applies.
    /// </summary>
    protected List<string> _uniqueAvailableSpells = new List<string>();
    
    public InstantSpellPicker(GameModel gameModel, string[] availableSpells) : base(gameModel, availableSpells) {
        // Builds the lists from the array the base constructor stored, which may be the debug
        // selection.
        _SetAvailableSpells(_availableSpells);
        
        _spellPreviewModel = gameModel.GetDataModel<DataModelString>("SPELL_PREVIEW");
        _spellDarkModel = gameModel.GetDataModel<DataModelString>("SPELL_DARK");
        _spellDarkPreviewModel = gameModel.GetDataModel<DataModelString>("SPELL_DARK_PREVIEW");
    }
    
    /// <summary>
    /// Set only in _StopPicking, so a preview that is never confirmed does not count as the last
    /// pick.
    /// </summary>
    protected string _lastPickedSpell {
        get;
        private set;
    }

    public override void StartPicking() {
        string spell = _SelectSpell();

        _spellPreviewModel.value = spell;
        _UpdateDarkSpells(spell);
        
        // The dark preview is written only when a subclass produced dark spells and the model
        // exists; otherwise the previous value stays.
        if (_darkSpells != null && _darkSpells.Length > 0 && _spellDarkPreviewModel != null) {
            _spellDarkPreviewModel.value = _darkSpells[Random.Range(0, _darkSpells.Length)];
        }
        
        // Final models are cleared so readers see no spell until ForceEnd confirms the preview.
        _spellModel.value = null;
        
        if (_spellDarkModel != null) {
            _spellDarkModel.value = null;
        }
    }

    public override void Stop() {

    }

    public override void ForceEnd() {
        _StopPicking();
    }
    
    private void _StopPicking() {
        _spellModel.value = _spellPreviewModel.value;
        _lastPickedSpell = _spellPreviewModel.value;
        isPicking = false;
        
        if (_spellDarkModel != null && _spellDarkPreviewModel != null) {
            _spellDarkModel.value = _spellDarkPreviewModel.value;
        }
    }

    /// <summary>
    /// Draws uniformly from _availableSpells, so duplicate names raise a spell's chance. With two
    /// or more distinct names it redraws until the pick differs from the last confirmed spell, e.g.
    /// with A, A, B and last pick A only B can come back.
    /// </summary>
    protected virtual string _SelectSpell() {
        int index = Random.Range(0, _availableSpells.Length);
        string spell = _availableSpells[index];
        if (_uniqueAvailableSpells.Count > 1) {
            while(spell == _lastPickedSpell) {
                index = Random.Range(0, _availableSpells.Length);
                spell = _availableSpells[index];  
            }
        }

        return spell;
    }
    
    /// <summary>
    /// Accepts null, leaving both lists empty.
    /// </summary>
    protected void _SetAvailableSpells(string[] newAvailableSpells) {
        _availableSpells = newAvailableSpells;

        _spellsRandomBag.Clear();
        _uniqueAvailableSpells.Clear();

        if (_availableSpells != null) {
            _spellsRandomBag.AddRange(_availableSpells);
            
            foreach (string spell in _availableSpells) {
                if (!_uniqueAvailableSpells.Contains(spell)) {
                    _uniqueAvailableSpells.Add(spell);
                }
            }
        }
    }

    /// <summary>
    /// Base version yields no dark spells.
    /// </summary>
    protected virtual void _UpdateDarkSpells(string lightSpell) {
        _darkSpells = new string[0];
    }
}
