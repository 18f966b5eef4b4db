/*
 * Wraps the two page renderers behind one item type so the scroll panel can create every page the
 * same way. The model id picks either the controls renderer or the game-mode renderer, and that
 * renderer's skin becomes this item's skin.
 */
using UnityEngine;
using TMPro;

public class ExplanationOverviewItem : ScrollPanelItemRenderer
{
	public const string CONTROLS_ITEM = "CONTROLS_ITEM";
	private ScrollPanelItemRenderer _actualItem;

	public ExplanationOverviewItem(SelectModel selectModelIn) : base(selectModelIn)
	{
		if (selectModelIn.id == CONTROLS_ITEM)
		{
			_actualItem = new ExplanationOverviewControlsItem(selectModelIn);
		}
		else
		{
			_actualItem = new ExplanationOverviewGameModeItem(selectModelIn);
		}
		skin = _actualItem.skin;
	}

	public override void Cleanup()
	{
		_actualItem.Cleanup();
	}

	/// <summary>
	/// Game-mode pages ignore the controller id; only the controls page uses it to choose button
	/// images.
	/// </summary>
	public void SetControllerId(string controllerId)
	{
		if (_actualItem is ExplanationOverviewControlsItem)
		{
			((ExplanationOverviewControlsItem)_actualItem).SetControllerId(controllerId);
		}
	}


}
