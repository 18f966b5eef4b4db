/*
 * Error dialog that shows a title, subtitle and description and offers two choices, Retry and
 * Cancel. Choosing one raises the matching event and then closes the popup, and only the first
 * choice counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ErrorPopup : BasePopup
{
    public event Action retry;
    public event Action cancel;

    private const string _RETRY = "RETRY";
    private const string _CANCEL = "CANCEL";

    private ListSelectComponent _listSelect;

    public ErrorPopup(string title, string subtitle, string description) : base("ERROR_POPUP", true, false)
    {
        // The three texts are shown exactly as passed in, not looked up through LanguageManager.
        WBTools.FindChildByName(_container, "Background/ErrorTitle").GetComponent<TextMeshProUGUI>().text = title;
        WBTools.FindChildByName(_container, "Background/Subtitle").GetComponent<TextMeshProUGUI>().text = subtitle;
        WBTools.FindChildByName(_container, "Background/Description").GetComponent<TextMeshProUGUI>().text = description;
    }

    public override void Cleanup()
    {
        if (_listSelect != null)
        {
            _listSelect.select -= _HandleMenuItemSelected;
        }

        base.Cleanup();
    }

    protected override void _Open()
    {
        base._Open();

        List<SelectModel> list = new List<SelectModel>();
        list.Add(new MenuItemSelectModel(_RETRY, "POPUP_BUTTON_RETRY", null));
        list.Add(new MenuItemSelectModel(_CANCEL, "POPUP_BUTTON_CANCEL", null));

        // Retry is added first, so it comes before Cancel in the list.
        _listSelect = new ListSelectComponent(list, WBTools.FindChildByName(_container, "Background/ButtonContainer"), Vector3.zero, typeof(PopupListSelectElementComponent), setSelected: true);
        _listSelect.select += _HandleMenuItemSelected;
        _listSelect.Update();
    }

    private void _OnRetry()
    {
        if (retry != null)
        {
            retry();
        }
    }

    private void _OnCancel()
    {
        if (cancel != null)
        {
            cancel();
        }
    }

    private void _HandleMenuItemSelected(SelectModel selectModel, string controllerId)
    {
        // Dropping the handler before raising the event keeps a second selection from firing retry
        // or cancel again.
        _listSelect.select -= _HandleMenuItemSelected; // Unsubscribe immediately
        if (selectModel.id == _RETRY)
        {
            // The event fires before Close, so subscribers run while the popup is still open.
            _OnRetry();
            Close();
            return;
        }

        if (selectModel.id == _CANCEL)
        {
            _OnCancel();
            Close();
            return;
        }
    }
}
