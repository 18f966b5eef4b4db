/// <summary>
/// Values of a spell slot model besides spell names.
/// </summary>
public class TurnSpell
{
	// The slot held a spell that has just been cast (SpellControl sets it)
	public const string USED_SPELL = "USED_SPELL";
}
