using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// A popup with a title, a message and one button to close it.
/// </summary>
public class MessagePopup : BasePopup
{
	private const string OK = "OK";

	private ListSelectComponent _listSelect;

	public MessagePopup(string title, string message, bool autoCleanup = true) : base("MESSAGE_POPUP", true, autoCleanup)
	{
		WBTools.FindChildByName(_container, "Background/Title").GetComponent<TextMeshProUGUI>().text = title;
		WBTools.FindChildByName(_container, "Background/Description").GetComponent<TextMeshProUGUI>().text = message;
	}

	override public void Cleanup()
	{
		if (_listSelect != null)
		{
			_listSelect.select -= _HandleMenuItemSelected;
			_listSelect.Cleanup();
			_listSelect = null;
		}

		base.Cleanup();
	}

	override protected void _Open()
	{
		base._Open();

		List<SelectModel> menuItems = new List<SelectModel>();
		menuItems.Add(new MenuItemSelectModel(OK, "POPUP_BUTTON_OK"));

		_listSelect = new ListSelectComponent(menuItems, WBTools.FindChildByName(_container, "Background/ButtonContainer"), Vector3.zero, typeof(PopupListSelectElementComponent), true, 13, 60, 260);
		_listSelect.select += _HandleMenuItemSelected;
		_listSelect.Update();

		_inputLayer.action += _HandleAction;
	}

	override protected void _Close()
	{
		_inputLayer.action -= _HandleAction;

		base._Close();
	}

	private void _HandleAction(string actionId, float value)
	{
		// the message can also be put away with back
		if (actionId == "BACK" && value > 0f)
		{
			_Dismiss();
		}
	}

	private void _HandleMenuItemSelected(SelectModel selectModel, string controllerId)
	{
		if (selectModel.id == OK)
		{
			_Dismiss();
		}
	}

	private void _Dismiss()
	{
		_listSelect.select -= _HandleMenuItemSelected;
		_inputLayer.action -= _HandleAction;

		new AudioEffect("SFX_MENU_CONFIRM").Start();
		Close();
	}
}
