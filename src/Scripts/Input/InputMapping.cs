/*
 * Plain pair saying which input id produces which action id; InputManager groups these by input
 * id.
 */
using UnityEngine;

public class InputMapping{
    public string inputId;
    public string actionId;

    public InputMapping(string inputIdIn, string actionIdIn){
        inputId = inputIdIn;
        actionId = actionIdIn;
    }
}
