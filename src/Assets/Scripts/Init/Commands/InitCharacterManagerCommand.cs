/// <summary>
/// Registers four base characters with the shared CharacterManager by passing each CHARACTER_TYPES
/// value as an int to AddCharacter, then reports success.
/// </summary>
public class InitCharacterManagerCommand : AbstractCommand {
	public InitCharacterManagerCommand() : base(null, null) { }
    public override void Execute()
    {
		// Fetched once, so all four AddCharacter calls reach the same singleton instance.
		CharacterManager characterManager = Singleton<CharacterManager>.instance;
        characterManager.AddCharacter((int)CharacterManager.CHARACTER_TYPES.Alfie);
        characterManager.AddCharacter((int)CharacterManager.CHARACTER_TYPES.Thimbleby);
        characterManager.AddCharacter((int)CharacterManager.CHARACTER_TYPES.DranoTro);
        characterManager.AddCharacter((int)CharacterManager.CHARACTER_TYPES.Zeph);
		_CommandDone(SUCCESS, null);
    }
}
