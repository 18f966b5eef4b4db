using UnityEngine;

/// <summary>
/// A menu item (next, retry, mode select, quit) of the end game popup.
/// </summary>
public class WinGameMenuItemRenderer : PopupListSelectElementComponent
{
    public WinGameMenuItemRenderer(SelectModel modelIn, GameObject container) : base(modelIn, container, "WIN_GAME_POPUP_MENU_ITEM")
    {
    }
}
