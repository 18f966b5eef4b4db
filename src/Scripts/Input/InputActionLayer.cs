/*
 * Subscriber to InputManager's action event that passes actions on to its own listeners only while
 * active. It carries a priority that the layer manager uses to pick which layer is live.
 */
using UnityEngine;
using System;



public class InputActionLayer : ICleanup{
    public int priority{ get; private set; }
    public int layerId{ get; private set; }

    public event Action<string, float> action;
    public bool active;

    private static int _ID = 0;

    public InputActionLayer(int priorityIn = 0){
        priority = priorityIn;
        // Ids come from a static counter, so they run 0, 1, 2 and so on for the life of the
        // program.
        layerId = _ID ++;
        // Reading instance creates the InputManager if none exists yet.
        MonoBehaviourSingleton<InputManager>.instance.action += _HandleInput;
    }
    public void Cleanup(){
        // Checks exists first because reading instance would create a new InputManager.
        if(MonoBehaviourSingleton<InputManager>.exists){
            MonoBehaviourSingleton<InputManager>.instance.action -= _HandleInput;
        }
    }

    private void _HandleInput(string id, float value){
        if(active) if(action != null) action(id, value);
    }

}
