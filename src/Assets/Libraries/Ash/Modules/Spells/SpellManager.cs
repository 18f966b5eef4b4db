/*
 * Singleton registry mapping spell names to spells.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SpellManager : Singleton<SpellManager> {
    private Dictionary<string, AbstractSpell> _spells = new Dictionary<string, AbstractSpell>();
    
    public SpellManager() {
        
    }

    public void RegisterSpell(AbstractSpell spell) {
        // Null spells and names already registered are ignored, so the first registration of a
        // name wins.
        if (spell != null && !_spells.ContainsKey(spell.name)) {
            _spells.Add(spell.name, spell);
        }
    }

    public bool HasSpell(string spellName) {
        return _spells.ContainsKey(spellName);
    }

    public AbstractSpell GetSpell(string spellName) {
        // Null or empty names give null instead of throwing; any other unknown name throws.
        if (String.IsNullOrEmpty(spellName)) {
            return null;
        }
        if (_spells.ContainsKey(spellName)) {
            return _spells[spellName];
        }

        throw new Exception("No spell registered with spellName " + spellName);
    }
}
