using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The keyboard as an input method: a key going down sends (key name, "KEYBOARD", 1), going up (key name, "KEYBOARD", 0).
/// The key names are KeyCode names, which is what MapKeyboardInputCommand maps to actions.
/// </summary>
public class KeyInputMethod : AbstractInputMethod{
    private bool _initialized;
    private KeyCode[] _keyCodes;
    private string[] _keyNames;

    protected void Start(){
        Init();
    }

    public void Init(){
        if(_initialized) return;

        List<KeyCode> keyCodes = new List<KeyCode>();
        foreach(KeyCode keyCode in Enum.GetValues(typeof(KeyCode))){
            if(keyCode != KeyCode.None && !keyCodes.Contains(keyCode)){
                keyCodes.Add(keyCode);
            }
        }

        _keyCodes = keyCodes.ToArray();
        _keyNames = new string[_keyCodes.Length];
        for(int i = 0; i < _keyCodes.Length; i++){
            _keyNames[i] = _keyCodes[i].ToString();
        }

        _initialized = true;
    }

    private void Update(){
        if(!_initialized) return;

        for(int i = 0; i < _keyCodes.Length; i++){
            if(Input.GetKeyDown(_keyCodes[i])){
                _OnInput(_keyNames[i], ControllerId.KEYBOARD, 1f);
            }else if(Input.GetKeyUp(_keyCodes[i])){
                _OnInput(_keyNames[i], ControllerId.KEYBOARD, 0f);
            }
        }
    }
}
