/*
 * Ties one condition to one analytics report. The constructor subscribes to the condition's
 * success event. On success, category, action, label and value are read from fixed strings or data
 * models, passed through optional rename tables, logged, and handed to eventTrigger listeners.
 * Cleanup detaches the handler and cleans up the condition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsEvent : ICleanup
{
	public Action<AnalyticsData> eventTrigger;

	private AbstractCondition _condition;
	private string _category;
	private string _action;
	private IDataModel _dataModelAction;
	private IDataModel _dataModelLabel;
	private IDataModel _dataModelValue;
	private Dictionary<string, string> _actionMapping;
	private Dictionary<string, string> _labelMapping;
	
	private bool _checkAllUsers;

	/// <summary>
	/// Fixed-action overload; there is no action mapping, and labelMapping renames only the label.
	/// </summary>
	public AnalyticsEvent(AbstractCondition condition, string category, string action, IDataModel dataModelLabel = null, IDataModel dataModelValue = null, bool checkAllUsers = false, Dictionary<string, string> labelMapping = null)
	{
		_condition = condition;
		_category = category;
		_action = action;
		_dataModelLabel = dataModelLabel;
		_dataModelValue = dataModelValue;
		_checkAllUsers = checkAllUsers;
		_labelMapping = labelMapping;

		_condition.success += _HandleEventTriggered;
	}

	public AnalyticsEvent(AbstractCondition condition, string category, IDataModel dataModelAction, IDataModel dataModelLabel = null, IDataModel dataModelValue = null, bool checkAllUsers = false, Dictionary<string, string> actionMapping = null, Dictionary<string, string> labelMapping = null)
	{
		_condition = condition;
		_category = category;
		_dataModelAction = dataModelAction;
		_dataModelLabel = dataModelLabel;
		_dataModelValue = dataModelValue;
		_checkAllUsers = checkAllUsers;
		_actionMapping = actionMapping;
		_labelMapping = labelMapping;

		_condition.success += _HandleEventTriggered;
	}

	/// <summary>
	/// Unsubscribes before cleaning up the condition, so a later success cannot build data for a
	/// disposed event.
	/// </summary>
	public void Cleanup()
	{
		if (_condition != null)
		{
			_condition.success -= _HandleEventTriggered;
			_condition.Cleanup();
		}
	}

	/// <summary>
	/// Unknown or null models give an empty string; a bool gives True or False, and a float uses
	/// the current culture's format.
	/// </summary>
	private string _ConvertToString(IDataModel dataModel)
	{
		string result = string.Empty;
		if (dataModel is DataModelBool)
		{
			result += ((DataModelBool)dataModel).value.ToString();
		}
		else if (dataModel is DataModelInt)
		{
			result += ((DataModelInt)dataModel).value.ToString();
		}
		else if (dataModel is DataModelFloat)
		{
			result += ((DataModelFloat)dataModel).value.ToString();
		} else if (dataModel is DataModelString)
		{
			result += ((DataModelString)dataModel).value;
		}
		return result;
	}

	/// <summary>
	/// A float is truncated toward zero (2.9 gives 2, -2.9 gives -2). Strings go through int.Parse,
	/// which throws on text such as ALL. Unknown models give 0.
	/// </summary>
	private int _ConvertToInt(IDataModel dataModel)
	{
		int result = 0;
		if (dataModel is DataModelBool)
		{
			result = ((DataModelBool)dataModel).value ? 1 : 0;
		}
		else if (dataModel is DataModelInt)
		{
			result = ((DataModelInt)dataModel).value;
		}
		else if (dataModel is DataModelFloat)
		{
			result = (int)((DataModelFloat)dataModel).value;
		}
		else if (dataModel is DataModelString)
		{
			result = int.Parse(((DataModelString)dataModel).value);
		}
		return result;
	}

	/// <summary>
	/// Text with no mapping, or not found in the mapping, is returned unchanged.
	/// </summary>
	private string _GetMappedValue(string key, Dictionary<string, string> mapping)
	{
		if (mapping != null && mapping.ContainsKey(key))
		{
			return mapping[key];
		}
		return key;
	}

	private void _OnEventTriggered(AnalyticsData data)
	{
		if (eventTrigger != null)
		{
			eventTrigger(data);
		}
	}

	private void _HandleEventTriggered(AbstractCondition condition)
	{
		AnalyticsData data = new AnalyticsData();
		data.category = _category;
		if (_dataModelAction != null)
		{
			data.action = _GetMappedValue(_ConvertToString(_dataModelAction), _actionMapping);
		}
		else
		{
			data.action = _action;
		}

		// The value is read only when a label model exists; a value model without a label is
		// ignored and hasValue stays false.
		if (_dataModelLabel != null)
		{
			data.label = _GetMappedValue(_ConvertToString(_dataModelLabel), _labelMapping);
			if (_dataModelValue != null)
			{
				data.hasValue = true;
				data.value = _ConvertToInt(_dataModelValue);
			}
		}

		data.checkAllUsers = _checkAllUsers;

		Debug.Log("Analytics event triggered for " + data.category + " :: " + data.action + " :: " + data.label + " :: " + data.value);
		_OnEventTriggered(data);
	}
}
