/*
 * Saves one unlocked flag under a fixed key. Loading converts the stored value with
 * Convert.ToBoolean and leaves the flag unchanged when the key is absent.
 */
using System.Collections;

public class DLCSaveModel : AbstractSaveModel
{
	#region --- CONST ---
	private const string _KEY = "UNLOCKED";
	#endregion
	
	public bool unlocked;
	
	#region --- ABSTRACT SAVE MODEL ---
	public override Hashtable Serialize()
	{
		var data = new Hashtable();
		data.Add(_KEY, unlocked);
		
		return data;
	}

	public override void Deserialize(Hashtable data)
	{
		if(data.Contains(_KEY))
		{
			unlocked = System.Convert.ToBoolean(data[_KEY]);
		}
	}
	#endregion
}
