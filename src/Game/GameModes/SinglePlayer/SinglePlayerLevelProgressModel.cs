/*
 * Save data for one single-player level: the current state, the state the player has seen, and a
 * seen score. States are the words LOCKED, UNLOCKED and COMPLETED in memory and one-letter codes
 * in saved data, translated both ways, with unknown values mapping to LOCKED. seenScore is neither
 * saved nor loaded here.
 */
using System.Collections;
using UnityEngine;

public class SinglePlayerLevelProgressModel : AbstractSaveModel
{
    private const string _STATE             = "S";
    private const string _SEEN_STATE        = "SS";

    private const string _LOCKED            = "L";
    private const string _UNLOCKED          = "U";
    private const string _COMPLETED         = "C";

    public DataModelString state;
    public string seenState;
    public float seenScore;

    public SinglePlayerLevelProgressModel()
    {
        // Built to fire on every set, so listeners also hear repeated writes of the same state.
        state = new DataModelString(true);
        // Both start as LOCKED, so a level with no loaded data is locked.
        state.value = seenState = "LOCKED";
    }

    override public Hashtable Serialize()
    {
        Hashtable data = new Hashtable();

        // A null or empty state is left out of the data, and a later Deserialize then keeps the
        // current value.
        if (!string.IsNullOrEmpty(state.value))
        {
            data[_STATE] = _SerializeState(state.value);
        }

        if (!string.IsNullOrEmpty(seenState))
        {
            data[_SEEN_STATE] = _SerializeState(seenState);
        }

        return data;
    }

    override public void Deserialize(Hashtable data)
    {
        // A missing key leaves its field as it is, and an unrecognised code becomes LOCKED.
        if (data.ContainsKey(_STATE))
        {
            // Setting the state here raises valueChanged even when it is unchanged.
            state.value = _DeserializeState(System.Convert.ToString(data[_STATE]));
        }

        if (data.ContainsKey(_SEEN_STATE))
        {
            seenState = _DeserializeState(System.Convert.ToString(data[_SEEN_STATE]));
        }
    }

    override public AbstractSaveModel Clone()
    {
        // Returns a fresh locked model; no state is copied.
        return new SinglePlayerLevelProgressModel();
    }

    private string _SerializeState(string state)
    {
        if (state == "LOCKED")
        {
            return _LOCKED;
        }
        if (state == "UNLOCKED")
        {
            return _UNLOCKED;
        }
        if (state == "COMPLETED")
        {
            return _COMPLETED;
        }
        // Any other text, including a different letter case, is saved as locked.
        return _LOCKED;
    }

    private string _DeserializeState(string state)
    {
        if (state == _LOCKED)
        {
            return "LOCKED";
        }
        if (state == _UNLOCKED)
        {
            return "UNLOCKED";
        }
        if (state == _COMPLETED)
        {
            return "COMPLETED";
        }
        return "LOCKED";
    }
}
