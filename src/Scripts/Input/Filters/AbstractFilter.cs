/*
 * Input method that wraps another one. It subscribes to the wrapped method's input event, lets the
 * subclass transform each value in _HandleInput, and re-emits the results through its own input
 * event. Because a filter is itself an input method, filters can be stacked, and the wrapped
 * method's transform is parented under the filter.
 */
using UnityEngine;

public abstract class AbstractFilter : AbstractInputMethod{
    protected AbstractInputMethod _baseInputMethod;
    protected bool _initialized;


    protected AbstractFilter(){

    }

    protected void Start(){
        Init();
    }
    protected void OnDestroy(){
        Cleanup();
    }

    public abstract void Init();

    public virtual void Cleanup(){
        if(_baseInputMethod){
            _baseInputMethod.input -= _HandleInput;
            _baseInputMethod = null;
        }
    }

    protected abstract void _HandleInput(AbstractInputMethod inputMethod, string inputId, string controllerId, float value);

    /// <summary>
    /// Initializes first because the setter may be used before Start runs, then moves the
    /// subscription from any previous method to the new one.
    /// </summary>
    private void _SetInputMethod(AbstractInputMethod inputMethod){
        if(!_initialized) Init();
        if(_baseInputMethod){
            _baseInputMethod.input -= _HandleInput;
        }
        _baseInputMethod = inputMethod;
        _baseInputMethod.input += _HandleInput;
        _baseInputMethod.transform.parent = this.transform;

    }
    protected override string _GetId(){
        // Cached on first read. Over a base named AxesInputMethod, a DeadzoneFilter reports
        // "DeadzoneFilter : AxesInputMethod", but if the id is read before a base is set it keeps
        // just the type name.
        if(string.IsNullOrEmpty(_id)){
            string inputMethodDescription = string.Empty;
            if(_baseInputMethod != null){
                inputMethodDescription = " : " + _baseInputMethod.id;
            }
            _id = GetType().Name + inputMethodDescription;
        }
        return _id;
    }

    public AbstractInputMethod baseInputMethod{
        set{
            _SetInputMethod(value);
        }
        get{
            return _baseInputMethod;
        }
    }

}
