/*
 * Yes/no dialog on top of BasePopup with the slide-in tween. The constructor writes the title and
 * message into TextMeshPro children, and _Open builds a two-entry list of CONFIRM and CANCEL
 * buttons. The first selection raises confirm or cancel and then starts Close. Because autoCleanup
 * is left false, the owner has to call Cleanup itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class ConfirmPopup : BasePopup
{
	private const string CONFIRM = "CONFIRM";
	private const string CANCEL = "CANCEL";

	public event Action<ConfirmPopup> confirm;
	public event Action<ConfirmPopup> cancel;

	private ListSelectComponent _listSelect;
    
    public ConfirmPopup(string title, string message) : base("CONFIRM_POPUP", true)
    {
		WBTools.FindChildByName(_container, "Background/ErrorTitle").GetComponent<TextMeshProUGUI>().text = title;
		WBTools.FindChildByName(_container, "Background/Description").GetComponent<TextMeshProUGUI>().text = message;
    }

    override public void Cleanup()
    {
		if (_listSelect != null)
		{
			_listSelect.select -= _HandleMenuItemSelected;
		}

		base.Cleanup();
    }

    override protected void _Open()
    {
		base._Open();

		List<SelectModel> menuItems = new List<SelectModel>();
		menuItems.Add(new MenuItemSelectModel(CONFIRM, "POPUP_BUTTON_CONFIRM"));
		menuItems.Add(new MenuItemSelectModel(CANCEL, "POPUP_BUTTON_CANCEL"));

        _listSelect = new ListSelectComponent(menuItems, WBTools.FindChildByName(_container, "Background/ButtonContainer"), Vector3.zero, typeof(PopupListSelectElementComponent), true, 13, 60, 260);
		_listSelect.select += _HandleMenuItemSelected;
		// Position 1 of menuItems is the CANCEL entry, and it is passed as the initial selection.
		_listSelect.Select(1);
        _listSelect.Update();
    }

    private void _OnConfirm()
    {
		if (confirm != null)
		{
			confirm(this);
		}
    }

    private void _OnCancel()
    {
		if (cancel != null)
		{
			cancel(this);
		}
    }

	private void _HandleMenuItemSelected(SelectModel selectModel, string controllerId)
    {
		// Unsubscribing first means only the first selection is acted on, even if more arrive
		// while the popup closes.
		_listSelect.select -= _HandleMenuItemSelected;

		if(selectModel.id == CONFIRM)
		{
			_OnConfirm();
			Close();
			return;
		}
		if(selectModel.id == CANCEL)
		{
			_OnCancel();
			Close();
            return;
        }
    }
}
