/*
 * Base component for input sources. Subclasses call _OnInput to raise input with the source, input
 * id, controller id and value.
 */
using UnityEngine;
using System;

public abstract class AbstractInputMethod : MonoBehaviour{
    protected string _id;


    public event Action<AbstractInputMethod, string, string, float> input;

    protected AbstractInputMethod(){

    }

    public string id{
        set{
            _id = value;
        }
        get{
            return _GetId();
        }
    }

    protected void _OnInput(string id, string controllerId, float value){
        if(input != null) input(this, id, controllerId, value);
    }


    /// <summary>
    /// A null or empty id falls back to the type name, which is then cached.
    /// </summary>
    protected virtual string _GetId(){
        if(string.IsNullOrEmpty(_id)){
            _id = GetType().Name;
        }
        return _id;
    }
}
