/*
 * Shows a float model in a UI Text, on the skin or else on its first child with one. The value is
 * rounded to _decimals places and refreshed on every change.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelViewFloat : AbstractDataModelView<float>
{
	protected Text _label;
	
	protected DataModelFloat _dataModel;
	protected int _decimals;

	public LabelViewFloat(DataModelFloat model, GameObject skin, int decimals = 2) : base(model, skin)
	{
		_decimals = decimals;
		_label = _skin.GetComponent<Text>();
		if (_label == null)
		{
			_label = _skin.GetComponentInChildren<Text>();
		}
		
		_dataModel = model;
		_dataModel.valueChanged += new System.Action<float, float>(_HandleValueChanged);
		
		_UpdateView();
	}

	public override void Cleanup()
	{
		if (_dataModel != null)
		{
			_dataModel.valueChanged -= new System.Action<float, float>(_HandleValueChanged);
		}
		base.Cleanup();
	}

	protected override void _UpdateView()
	{
		_label.text = _TrimDecimals(_dataModel.value, _decimals).ToString();
	}
	
	protected float _TrimDecimals(float value, int decimals = 0)
	{
		// The zero test reads the _decimals field, but the power uses the argument; _UpdateView
		// passes the field, so both agree. With 2 decimals, 3.14159 becomes 314.159, which rounds
		// to 314 and gives 3.14. Mathf.Round sends exact halves to the even integer.
		float multiple = (_decimals == 0) ? 1 : Mathf.Pow(10, (float)decimals);
		float rounded = Mathf.Round(value * multiple) / multiple;
		return rounded;
	}
	
	protected void _HandleValueChanged(float newValue, float prevValue)
	{
		_UpdateView();
	}
}
