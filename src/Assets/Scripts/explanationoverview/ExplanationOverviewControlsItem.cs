/*
 * Renders the controls page of the overview carousel: it instantiates its own skin and, once given
 * a controller id, fills that skin with the button images of the matching input profile.
 */
using UnityEngine;
using InControl;

public class ExplanationOverviewControlsItem : ScrollPanelItemRenderer
{
	public ExplanationOverviewControlsItem(SelectModel selectModelIn) : base(selectModelIn)
	{
		skin = Singleton<ResourceManager>.instance.InstantiateByName("EXPLANATION_OVERVIEW_ITEM_CONTROLS");
	}

	public void SetControllerId(string controllerId)
	{
		Debug.Log("SetControllerId: " + controllerId);
		InputViewProfile profile = null;
		InputDevice device = MonoBehaviourSingleton<ControllerManager>.instance.GetDeviceForControllerId(controllerId);
		// A controller with a connected device gets the profile for that device's name; otherwise
		// the profile at index 0 is used.
		if (device != null)
		{
			profile = Singleton<InputViewManager>.instance.GetInputViewProfile(device.Name, true);
		}
		else
		{
			profile = Singleton<InputViewManager>.instance.GetInputViewProfile(0);
		}

		ControlsExplanationComponent explanation = new ControlsExplanationComponent(skin, profile);
	}
}
