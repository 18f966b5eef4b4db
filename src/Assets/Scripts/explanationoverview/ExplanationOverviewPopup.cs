/*
 * Shows a horizontally scrolling overview: a controls page first, then one page per model
 * registered in ExplanationManager, with a pagination overlay that follows the selected page.
 * Opening refreshes input views for the given controller, builds the scroll panel and wires the
 * input, scroll and back-button handlers, and Cleanup unhooks each of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplanationOverviewPopup : BasePopup
{
	private List<SelectModel> _explanations;
	private ScrollPanelComponent _scrollPanelComponent;
	private ExplanationPagination _overlayPopup;
	private MouseEventHandler _backMouseEventHandler;
	private string _controllerId;

	public ExplanationOverviewPopup(string controllerId) : base("EXPLANATION_OVERVIEW_POPUP", true, false)
	{
		_controllerId = controllerId;
	}

	public override void Cleanup()
	{
		// Each field is null-checked because Cleanup may run before _Open has created it.
		if (_inputLayer != null)
		{
			_inputLayer.action -= _HandleAction;
		}

		if (_scrollPanelComponent != null)
		{
			_scrollPanelComponent.change -= _HandlePanelChanged;
			_scrollPanelComponent.itemAdded -= _HandleItemAdded;
			_scrollPanelComponent.Cleanup();
		}

		if (_backMouseEventHandler != null)
		{
			_backMouseEventHandler.click -= _HandleBackClicked;
		}

		base.Cleanup();
	}

	protected override void _Open()
	{
		// A null controller id leaves input views untouched; an id with no connected device falls
		// back to profile index 0.
		if (_controllerId != null)
		{
			InControl.InputDevice device = MonoBehaviourSingleton<ControllerManager>.instance.GetDeviceForControllerId(_controllerId);
			if (device != null)
			{
				Singleton<InputViewManager>.instance.UpdateInputViews(device.Name, true);
			}
			else
			{
				Singleton<InputViewManager>.instance.UpdateInputViews(0, true);
			}
		}

		_explanations = new List<SelectModel>();
		// The controls page is a plain SelectModel whose id is CONTROLS_ITEM, which
		// ExplanationOverviewItem checks to pick the controls renderer.
		_explanations.Add(new SelectModel(ExplanationOverviewItem.CONTROLS_ITEM, ExplanationOverviewItem.CONTROLS_ITEM, null));

		foreach(ExplanationOverviewModel explanation in Singleton<ExplanationManager>.instance.GetOverviewExplanations())
		{
			_explanations.Add(explanation);
		}
		_scrollPanelComponent = new ScrollPanelComponent(WBTools.FindChildByName(_container, "ScrollComponent"), _explanations, typeof(ExplanationOverviewItem), _inputLayer, 0, null, "HORIZONTAL", 2000, true, true);
		_scrollPanelComponent.enabled = true;
		_scrollPanelComponent.change += _HandlePanelChanged;
		_scrollPanelComponent.itemAdded += _HandleItemAdded;
		// Renderers built inside the ScrollPanelComponent constructor existed before itemAdded was
		// subscribed, so they are passed to the handler here to receive the controller id too.
		foreach(ScrollPanelItemRenderer item in _scrollPanelComponent.GetItemRenderers())
		{
			_HandleItemAdded(item);
		}

		// The dot count includes the controls page, e.g. three registered modes give four dots.
		_overlayPopup = new ExplanationPagination(_container, _explanations.Count);

		_inputLayer.action += _HandleAction;
		_backMouseEventHandler = WBTools.FindChildByName(_container, "Back").AddComponent<MouseEventHandler>();
		_backMouseEventHandler.click += _HandleBackClicked;
	}

	protected override void _Close()
	{
		_OnClose();
	}

	private void _HandleItemAdded(ScrollPanelItemRenderer item)
	{
		if (item is ExplanationOverviewItem)
		{
			ExplanationOverviewItem rendered = (ExplanationOverviewItem)item;
			rendered.SetControllerId(_controllerId);
		}
	}

	private void _HandleAction(string id, float value)
	{
		// Only a positive value counts as a press.
		if (id == "BACK" && value > 0f)
		{
			new LocalAudioEffect("SFX_MENU_CANCEL", 1.0f).Start();
			_overlayPopup.Cleanup();
			Close();
		}
	}

	private void _HandlePanelChanged(SelectModel obj, int selectedIndex)
	{
		_overlayPopup.SetIndex(_scrollPanelComponent.selectedIndex);
		AbstractBricksStateController.PlayMenuSelectSound();
	}

	private void _HandleBackClicked()
	{
		// Unsubscribing first keeps further clicks from calling Close again.
		_backMouseEventHandler.click -= _HandleBackClicked;
		Close();
	}

}
