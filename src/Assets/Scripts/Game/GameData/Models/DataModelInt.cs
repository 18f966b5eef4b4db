/*
 * Observable int with optional bounds and a mute switch. An assignment outside minValue..maxValue
 * is ignored entirely. Otherwise the value is stored, and valueChanged fires when it changes (or
 * on every set) unless suppressEvents is on.
 */
using System;

public class DataModelInt : IDataModel
{
	public event Action<int, int> valueChanged;
	/// <summary>
	/// When true, assignments still update the value but raise no event.
	/// </summary>
	public bool suppressEvents;
	private int _value;
	private bool _fireEventWhenSet;

	//overrideable for supporting imposed max and min value limits
	public int maxValue = int.MaxValue;
	public int minValue = int.MinValue;

    public DataModelInt(bool fireEventWhenSet = false)
    {
        _fireEventWhenSet = fireEventWhenSet;
	}

	public int value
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

	private void _OnValueChanged(int value, int preValue)
	{
        if(valueChanged != null)
		{
			valueChanged(value, preValue);
		}
	}

	private void _SetValue(int value)
	{
		// Out-of-range writes are dropped, not clamped. With maxValue 3, setting 5 leaves the old
		// value in place and raises no event.
		if(value <= maxValue && value >= minValue)
		{
			int preValue = _value;
			_value = value;
            if(!suppressEvents)
            {
                if(_fireEventWhenSet || _value != preValue)
                {
                    _OnValueChanged(_value, preValue);
                }
            }
		}
	}
}
