using System.Collections.Generic;

public abstract class AbstractMultiplayerRaceModeFactory
{
    protected static readonly string[] _LIGHT_SPELLS = new string[] { "IVY", "MINIBASE", "PETRIFY" };

    protected AbstractMultiplayerRaceModeFactory()
    {
    }

    public abstract RaceGameModeFactory Create();

    // Every light spell a player picks up comes with a dark spell out of darkSpellSet
    protected static Dictionary<string, SpellSet> _CreateDarkSpellMapping(string[] lightSpells, SpellSet darkSpellSet)
    {
        Dictionary<string, SpellSet> mapping = new Dictionary<string, SpellSet>();
        foreach (string lightSpell in lightSpells)
        {
            mapping[lightSpell] = darkSpellSet;
        }
        return mapping;
    }

    protected static SpellSet _CreateSpellSet(string[] spells)
    {
        SpellStruct[] spellStructs = new SpellStruct[spells.Length];
        for (int i = 0; i < spells.Length; i++)
        {
            spellStructs[i] = new SpellStruct(spells[i], 1);
        }
        return new SpellSet(spellStructs);
    }
}
