/*
 * Acts as a shared blackboard through which effects hand objects to one another under string keys
 * such as BRICK and TOWER_PART. SetObject overwrites an existing key, and GetObject returns null
 * for a missing one.
 */
using System;
using System.Collections.Generic;

public class EffectPipe
{
    public const string BRICK = "BRICK";
    public const string TOWER_PART = "TOWER_PART";
    public const string GAME_OBJECT = "GAME_OBJECT";
    public const string TARGET_POSITION = "TARGET_POSITION";


    private Dictionary<String, System.Object> _pipe;


    public EffectPipe()
    {
        _pipe = new Dictionary<String, System.Object>();
    }

    public void SetObject(String id, System.Object value)
    {
        if (_pipe.ContainsKey(id))
        {
            _pipe[id] = value;
        }
        else
        {
            _pipe.Add(id, value);
        }
    }

    public System.Object GetObject(String id)
    {
        if (_pipe.ContainsKey(id))
        {
            return _pipe[id];
        }
        return null;
    }

    /// <summary>
    /// The cast throws InvalidCastException when the stored value has another type. For a value
    /// type T a missing key also throws, since null cannot be unboxed.
    /// </summary>
    public T GetObject<T>(String id)
    {
        return (T)GetObject(id);
    }

    public bool HasObject(String id)
    {
        return _pipe.ContainsKey(id);
    }

    public void Clear()
    {
        _pipe.Clear();
    }
}
