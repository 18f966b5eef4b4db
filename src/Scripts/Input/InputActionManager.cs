/*
 * Singleton that owns input action layers and keeps at most one of them active: the one with the
 * highest priority, with ties going to the layer added last. A default layer of priority 0 is
 * created on construction. Every add, every removal and every change of inputEnabled recomputes
 * which layer is live and exposes it as inputLayer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InputActionManager : Singleton<InputActionManager>{
    private List<InputActionLayer> _inputActionLayers;
    private bool _inputEnabled = true;

    public InputActionLayer inputLayer{ get; private set; }

    public bool inputEnabled{
        set{
            _SetInputEnabled(value);
        }
        get{
            return _inputEnabled;
        }
    }

    public InputActionManager(){
        _inputActionLayers = new List<InputActionLayer>();
        GetNewInputLayer();
    }
    public override void Cleanup(){
    }

    public InputActionLayer GetNewInputLayer(int priority = 0){
        InputActionLayer layer = new InputActionLayer(priority);
        _inputActionLayers.Add(layer);
        _UpdateCurrentLayer();
        return layer;
    }
    public InputActionLayer GetExistingInputLayer(int priority){
        // Returns the last added layer with that priority, or null if no layer has it.
        InputActionLayer validLayer = null;
        for(int i = 0; i < _inputActionLayers.Count; i ++){
            InputActionLayer layer = _inputActionLayers[i];
            if(layer.priority == priority){
                validLayer = layer;
            }
        }
        return validLayer;
    }
    public void ClearInputLayer(InputActionLayer layer){
        if(_inputActionLayers.Contains(layer)){
            _inputActionLayers.Remove(layer);
        }
        // Cleanup runs even for a layer that is not in the list, unsubscribing it from
        // InputManager.
        layer.Cleanup();
        _UpdateCurrentLayer();
    }

    private void _UpdateCurrentLayer(){
        InputActionLayer currentLayer = null;
        // Starting at -1 and using >= means a later layer with equal priority replaces an earlier
        // one, so priorities 0, 5, 5 select the third layer. Layers with priority below -1 are
        // never chosen.
        int currentPriority = -1;
        for(int i = 0; i < _inputActionLayers.Count; i ++){
            InputActionLayer layer = _inputActionLayers[i];
            if(layer.priority >= currentPriority){
                currentLayer = layer;
                currentPriority = layer.priority;
            }
        }

        for(int i = 0; i < _inputActionLayers.Count; i ++){
            InputActionLayer layer = _inputActionLayers[i];
            layer.active = false;
            if(layer == currentLayer){
                // With input disabled, the chosen layer is still reported as inputLayer but left
                // inactive, so no layer forwards actions.
                layer.active = true && _inputEnabled;
                inputLayer = layer;
            }
        }

    }
    private void _SetInputEnabled(bool value){
        _inputEnabled = value;
        _UpdateCurrentLayer();
    }
}
