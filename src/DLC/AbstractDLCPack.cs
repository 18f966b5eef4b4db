/// <summary>
/// Unlocks a pack at most once per instance: it runs the subclass hook, sets the flag, then saves
/// the current user's data.
/// </summary>
public class AbstractDLCPack
{
	private bool _unlocked;
	
	public AbstractDLCPack(string id)
	{
		_unlocked = false;
	}
	
	public void Unlock()
	{
		if(!_unlocked)
		{
			_Unlock();
			_unlocked = true;
			SaveDataManager.instance.SaveUser(UserManager.instance.currentUser);
		}
	}
	
	protected virtual void _Unlock()
	{
	}
}
