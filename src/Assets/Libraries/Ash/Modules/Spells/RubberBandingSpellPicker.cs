/*
 * Instant picker whose spell pool comes from the first SpellSetRule whose condition is null or
 * currently SUCCESS, checked in array order on each StartPicking. Each SpellSet is expanded into
 * an array in which a spell appears weight times, so the base random pick follows the weights. A
 * rule may also map a light spell to a dark SpellSet that feeds the dark preview.
 */
using UnityEngine;

public class RubberBandingSpellPicker : InstantSpellPicker {
    private SpellSetRule[] _spellSetRules;
    private SpellSetRule _currentSpellSetRule;

    /// <summary>
    /// Passes null spells; the pool is filled when StartPicking selects a rule.
    /// </summary>
    public RubberBandingSpellPicker(GameModel gameModel, SpellSetRule[] spellSetRules) : base(gameModel, null) {
        _spellSetRules = spellSetRules;
    }

    public override void StartPicking() {
        // If no rule matches, the previous rule's pool is kept.
        foreach(SpellSetRule spellSetRule in _spellSetRules) {
            if (spellSetRule.condition == null || spellSetRule.condition.status == AbstractCondition.Status.SUCCESS) {
                _SetSpellSetRule(spellSetRule);
                break;
            }
        }

        base.StartPicking();
    }
    
    private void _SetSpellSetRule(SpellSetRule spellSetRule) {
        // The pool is rebuilt only when the chosen rule changes.
        if (_currentSpellSetRule != spellSetRule) {
            _currentSpellSetRule = spellSetRule;

            string[] availableSpells = _GetSpellDistribution(_currentSpellSetRule.spellSet);
            _SetAvailableSpells(availableSpells);
        }
    }
    
    protected override void _UpdateDarkSpells(string lightSpell) {
        _darkSpells = new string[0];
        
        if (_currentSpellSetRule != null && _currentSpellSetRule.darkSpellMapping != null && _currentSpellSetRule.darkSpellMapping.ContainsKey(lightSpell)) {
            SpellSet darkSpellSet = _currentSpellSetRule.darkSpellMapping[lightSpell];
            
            _darkSpells = _GetSpellDistribution(darkSpellSet);
        }
    }

    /// <summary>
    /// E.g. A with weight 2 and B with weight 1 give A, A, B, so A is drawn two times in three; a
    /// zero weight leaves a spell out.
    /// </summary>
    private string[] _GetSpellDistribution(SpellSet spellSet) {
        int distributionSize = 0;
        foreach(SpellStruct spellStruct in spellSet.spellStructs) {
            distributionSize += spellStruct.weight; 
        }

        string[] distributionArray = new string[distributionSize];
        int index = 0;
        foreach(SpellStruct spellStruct in spellSet.spellStructs) {
            for(int i = 0; i < spellStruct.weight; i++) {
                distributionArray[index] = spellStruct.name;
                index++;
            }
        }

        return distributionArray;
    }
}
