/// <summary>
/// Makes spell pickers that draw a random spell from the given ones (never the same one twice in a row) as soon as a
/// spell line is collected. Without spells it hands out the light spells.
/// </summary>
public class InstantSpellPickerFactory : ISpellPickerFactory
{
	private static readonly string[] _DEFAULT_SPELLS = new string[] { "IVY", "MINIBASE", "PETRIFY" };

	private string[] _spells;

	public InstantSpellPickerFactory()
	{
		_spells = _DEFAULT_SPELLS;
	}

	public InstantSpellPickerFactory(string[] spells)
	{
		_spells = spells;
	}

	public AbstractSpellPicker CreateSpellPicker(GameModel gameModel)
	{
		return new InstantSpellPicker(gameModel, _spells);
	}
}
