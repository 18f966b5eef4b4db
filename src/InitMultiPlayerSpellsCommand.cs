/// <summary>
/// Registers every spell with the base class's default timing and names.
/// </summary>
public class InitMultiPlayerSpellsCommand : AbstractInitSpellsCommand
{
}
