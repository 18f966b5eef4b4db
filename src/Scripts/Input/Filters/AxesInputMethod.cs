/*
 * Input source that polls named input axes on every Update and emits each value with the axis name
 * as the input id and a null controller id. Each axis is registered once by name. An axis can be
 * sign-inverted, and it can emit either every frame or only when its value differs from the last
 * emitted one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Axis{
    public string axisName;
    public bool inverse;
    public bool dispatchOnlyOnChange;

    /// <summary>
    /// Last emitted value. It is compared exactly, so any change, however small, is emitted.
    /// </summary>
    public float oldValue;
}

public class AxesInputMethod : AbstractInputMethod{
    private bool _initialized;
    private Dictionary<string, Axis> _axes;

    protected void Start(){
        Init();
    }
    public void Init(){
        if(_initialized) return;

        _axes = new Dictionary<string, Axis>();

        _initialized = true;
    }
    protected void OnDestroy(){
        Cleanup();
    }
    public void Cleanup(){
        _axes.Clear();
    }

    public virtual void RegisterAxis(string axisName, bool inverse = false, bool dispatchOnlyOnChange = true){
        _CheckInit();
        // A duplicate name only logs a warning, and the first registration's settings are kept.
        if(!_axes.ContainsKey(axisName)){
            Axis newAxis = new Axis();
            newAxis.axisName = axisName;
            newAxis.inverse = inverse;
            newAxis.dispatchOnlyOnChange = dispatchOnlyOnChange;
            newAxis.oldValue = 0f;
            _axes.Add(axisName, newAxis);
        }else{
            Debug.LogWarning("Axis [" + axisName + "] already registered!");
        }
    }

    private void _CheckInit(){
        if(!_initialized){
            Init();
        }
    }

    private void Update(){
        _UpdateAxis();
    }
    private void _UpdateAxis(){
        // Skips polling until Init has created the dictionary.
        if(_axes != null){
            foreach(Axis axis in _axes.Values){
                float value = Input.GetAxis(axis.axisName);
                // Example: a raw 0.3 is emitted as -0.3.
                if(axis.inverse) value *= -1;
                if(value != axis.oldValue || !axis.dispatchOnlyOnChange){
                    _OnInput(axis.axisName, null, value);
                    axis.oldValue = value;
                }
            }
        }
    }
}
