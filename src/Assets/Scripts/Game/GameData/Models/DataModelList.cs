/*
 * Observable set of strings kept in insertion order. Add skips duplicates but still raises
 * valueChanged, unless suppressEvents is set. The event passes the internal list itself together
 * with the string that was added.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class DataModelList : IEnumerable, IDataModel
{
    public event Action<List<string>, string> valueChanged;
    public bool suppressEvents;

    private List<string> _list;

    public DataModelList():base()
    {
        _list = new List<string>();
    }

    public int count
    {
        get
        {
            return _GetCount();
        }
    }

    public void Cleanup()
    {
    }

    public bool Add(string value)
    {
        // Contains makes each Add a linear scan over the list.
        bool preExisted = _list.Contains(value);
        if(!preExisted)
        {
            _list.Add(value);
        }
        // This fires even for a duplicate, so the event alone does not mean the list grew. The
        // return value, true only for a new string, tells the two cases apart.
        _OnValueChanged(value);

        return !preExisted;
    }

    public bool Contains(string value)
    {
        return _list.Contains(value);
    }

    public string Get(int index)
    {
        // An index outside 0..count-1 throws from List.
        return _list[index];
    }

    public IEnumerator GetEnumerator()
    {
        return _list.GetEnumerator();
    }

    private void _OnValueChanged(string value)
    {
        if (!suppressEvents && valueChanged != null)
        {
            valueChanged(_list, value);
        }
    }

    private int _GetCount()
    {
        return _list.Count;
    }
}
