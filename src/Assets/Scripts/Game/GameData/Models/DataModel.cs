/*
 * Generic observable value. Assigning value stores it first, then raises valueChanged with the new
 * and previous values. The event fires when CompareTo reports a difference, when the new value is
 * null, or on every assignment if the model was built with fireEventWhenSet.
 */
using System;
public class DataModel<T> : IDataModel where T : IComparable, IConvertible
{
    public event Action<T, T> valueChanged;
    private T _value;
    private bool _fireEventWhenSet;

    public DataModel(bool fireEventWhenSet = false)
    {
        _fireEventWhenSet = fireEventWhenSet;
    }

    public T value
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

    private void _OnValueChanged(T value, T prevValue)
    {
        if(valueChanged != null)
        {
            valueChanged(value, prevValue);
        }
    }

    private void _SetValue(T value)
    {
        T prevValue = _value;
        _value = value;
        // The null check comes first because CompareTo cannot be called on a null value, so
        // assigning null always fires.
        if(_fireEventWhenSet || _value == null || _value.CompareTo(prevValue) != 0)
        {
            _OnValueChanged(_value, prevValue);
        }
    }
}
