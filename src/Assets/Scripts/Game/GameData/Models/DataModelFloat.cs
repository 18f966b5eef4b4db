/*
 * Observable float. Assigning value raises valueChanged with the new and previous values when the
 * value changes, or on every assignment if fireEventWhenSet was true.
 */
using System;

public class DataModelFloat : IDataModel
{
	public event Action<float, float> valueChanged;
	private float _value;
	private bool _fireEventWhenSet;

    public DataModelFloat(bool fireEventWhenSet = false)
    {
        _fireEventWhenSet = fireEventWhenSet;
	}

	public float value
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

	private void _OnValueChanged(float value, float preValue)
	{
        if(valueChanged != null)
		{
			valueChanged(value, preValue);
		}
	}

	private void _SetValue(float value)
	{
		float preValue = _value;
		_value = value;
		// Exact equality is used, so any tiny difference fires. NaN always fires, because NaN !=
		// NaN.
		if(_fireEventWhenSet || _value != preValue)
		{
			_OnValueChanged(_value, preValue);
		}
	}
}
