using System.Collections.Generic;

/// <summary>
/// Keeps the wizards a player can choose. The four base wizards are added at start up,
/// the others only when a DLC pack that holds them is owned.
/// </summary>
public class CharacterManager : Singleton<CharacterManager>
{
	public enum CHARACTER_TYPES
	{
		Alfie = 0,
		Thimbleby = 1,
		DranoTro = 2,
		Zeph = 3,
		Aurion = 4,
		Horst = 5,
		Ondrej = 6,
		Owis = 7
	}

	private List<int> _availableCharacters;

	public List<int> availableCharacters
	{
		get
		{
			return _availableCharacters;
		}
	}

	public CharacterManager()
	{
		_availableCharacters = new List<int>();
	}

	public void AddCharacter(int wizardId)
	{
		if (!_availableCharacters.Contains(wizardId))
		{
			_availableCharacters.Add(wizardId);
		}
	}
}
