/*
 * Shows a string model in a UI Text, on the skin or else its first child with one, and refreshes
 * on every change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelViewString : AbstractDataModelView<string>
{	
	private Text _label;
	
	private DataModelString _dataModel;

	
	public LabelViewString(DataModelString model, GameObject skin) : base(model, skin)
	{
		_label = _skin.GetComponent<Text>();
		if (_label == null)
		{
			_label = _skin.GetComponentInChildren<Text>();
		}
		
		_dataModel = model;
		_dataModel.valueChanged += new System.Action<string, string>(_HandleValueChanged);

		_UpdateView();
	}

	public override void Cleanup()
	{
		if (_dataModel != null)
		{
			_dataModel.valueChanged -= new System.Action<string, string>(_HandleValueChanged);
		}
		base.Cleanup();
	}

	protected override void _UpdateView()
	{
		_label.text = _dataModel.value.ToString();
	}
	
	/// <summary>
	/// Unlike LabelViewInt, there is no equality check; every event rewrites the label.
	/// </summary>
	protected void _HandleValueChanged(string newValue, string prevValue)
	{
		_UpdateView();
	}	
}
