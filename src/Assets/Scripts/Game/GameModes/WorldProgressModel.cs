/*
 * Save data for a world: one seenUnlocked flag written under a short key. It is read back only
 * when that key is present, so a missing key leaves the flag unchanged.
 */
using System.Collections;
using UnityEngine;

public class WorldProgressModel : AbstractSaveModel
{
    private const string _SEEN_UNLOCKED = "SU";

    public bool seenUnlocked;

    public WorldProgressModel()
    {
    }

    override public Hashtable Serialize()
    {
        Hashtable data = new Hashtable();
        data.Add(_SEEN_UNLOCKED, seenUnlocked);
        return data;
    }

    override public void Deserialize(Hashtable data)
    {
        if (data.ContainsKey(_SEEN_UNLOCKED))
        {
            seenUnlocked = System.Convert.ToBoolean(data[_SEEN_UNLOCKED]);
        }
    }

    override public AbstractSaveModel Clone()
    {
        // Returns a fresh default model and does not copy seenUnlocked.
        return new WorldProgressModel();
    }
}
