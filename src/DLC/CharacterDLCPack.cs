/// <summary>
/// Unlocking adds each of the given wizard ids to the character manager, in array order.
/// </summary>
public class CharacterDLCPack : AbstractDLCPack
{
	private int[] _wizardIds;
	
	public CharacterDLCPack(string id, int[] wizardIds) : base(id)
	{
		_wizardIds = wizardIds;
	}
	
	protected override void _Unlock()
	{
		foreach(int wizardId in _wizardIds)
		{
			CharacterManager.instance.AddCharacter(wizardId);
		}
	}
}
