/*
 * Observable bool. Assigning value raises valueChanged with the new and previous values only when
 * the value flips, or on every assignment if fireEventWhenSet was true. The initial value is
 * false, so setting false on a fresh model is silent by default.
 */
using System;

public class DataModelBool : IDataModel
{
    public event Action<bool, bool> valueChanged;
    private bool _value;
    private bool _fireEventWhenSet;

    public DataModelBool(bool fireEventWhenSet = false)
    {
        _fireEventWhenSet = fireEventWhenSet;
    }

    public bool value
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

    private void _OnValueChanged(bool value, bool preValue)
    {
        if(valueChanged != null)
        {
            valueChanged(value, preValue);
        }
    }

    private void _SetValue(bool value)
    {
        bool preValue = _value;
        // The field is updated before handlers run, so a listener that reads value sees the new
        // state.
        _value = value;
        if(_fireEventWhenSet || _value != preValue)
        {
            _OnValueChanged(_value, preValue);
        }
    }
}
