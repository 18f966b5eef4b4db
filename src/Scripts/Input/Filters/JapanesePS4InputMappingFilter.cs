/*
 * Mapping filter that swaps the CONTINUE and BACK actions. The swap happens only when the current
 * language is "jp" and the view profile for the device behind the controller id has
 * switchContinueAndBack set. Any other action or language, or a missing device or profile, leaves
 * the id and value as they came in.
 */
using UnityEngine;
using InControl;


public class JapanesePS4InputMappingFilter : AbstractInputMappingFilter{
	
	public JapanesePS4InputMappingFilter(){}

    public override void Filter(AbstractInputMethod inputMethod, string controllerIdIn, string actionIdIn, float valueIn, out string actionId, out float value){
    	actionId = actionIdIn;
    	value = valueIn;
    	if(actionIdIn == "CONTINUE" || actionIdIn == "BACK"){
    		if(Singleton<LanguageManager>.instance.currentLanguage == "jp"){
                InputDevice inputDevice = MonoBehaviourSingleton<ControllerManager>.instance.GetDeviceForControllerId(controllerIdIn);
                if(inputDevice != null){
                    InputViewProfile inputViewProfile = Singleton<InputViewManager>.instance.GetInputViewProfile(inputDevice.Name, false);
                    if(inputViewProfile != null && inputViewProfile.switchContinueAndBack){
                        if(actionIdIn == "CONTINUE") actionId = "BACK";
                        if(actionIdIn == "BACK") actionId = "CONTINUE";
                    }
                }
    		}
    	}
    }
}
