/*
 * Observable string. Assigning value raises valueChanged with the new and previous values when the
 * text differs, or on every assignment if fireEventWhenSet was true.
 */
using System;

public class DataModelString : IDataModel
{
    public event Action<string, string> valueChanged;
    private string _value;
    private bool _fireEventWhenSet;

    public DataModelString(bool fireEventWhenSet = false)
    {
        _fireEventWhenSet = fireEventWhenSet;
    }

    public string value
    {
        get
        {
            return _value;
        }

        set
        {
            _SetValue(value);
        }
    }

    virtual public void Cleanup()
    {
    }

    private void _OnValueChanged(string value, string preValue)
    {
        if(valueChanged != null)
        {
            valueChanged(value, preValue);
        }
    }

    private void _SetValue(string value)
    {
        string preValue = _value;
        _value = value;
        // String != compares contents, so assigning an equal string that is a separate instance
        // stays silent. Going from null to non-null counts as a change.
        if(_fireEventWhenSet || _value != preValue)
        {
            _OnValueChanged(_value, preValue);
        }
    }
}
