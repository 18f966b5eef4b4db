/// <summary>
/// Spell caster that aims non-light spells at OTHERS and light spells at SELF, leaving the casting
/// itself to the base class.
/// </summary>
public class DefaultSpellCaster : AbstractSpellCaster {

    public DefaultSpellCaster() {
    }
    
    protected override string _GetTarget(AbstractSpell spell) {
        if(!spell.light) {
            return "OTHERS";
        }

        return "SELF";
    }
}
