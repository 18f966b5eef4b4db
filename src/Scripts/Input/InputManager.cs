/*
 * Persistent router from raw input events to named actions. Input methods are registered with
 * AddInputMethod; each gets its own table from input id to one or more InputMappings, and the
 * manager subscribes to its input event. When an input arrives, the manager looks up that method's
 * mappings for the input id. It then passes each mapped action id and value through the mapping
 * filters and raises action for the result. While the Steam overlay is open, reported through a
 * Steamworks callback, all input is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;


/// <summary>
/// Links one input method to its table from input id to every mapping for that id.
/// </summary>
public class InputMethodMapping{
    public AbstractInputMethod inputMethod;
    public Dictionary<string, List<InputMapping>> mapping;
}

public class InputManager : MonoBehaviourSingleton<InputManager>, ICleanup{
    private bool _initialized = false;
    private List<InputMethodMapping> _inputMethodMappings;
    private List<AbstractInputMappingFilter> _inputMappingFilters;
    /// <summary>
    /// Held so the overlay callback can be unregistered in Cleanup; it is only created when Steam
    /// was initialized.
    /// </summary>
    private Callback<GameOverlayActivated_t> _gameOverlayActivated;
    /// <summary>
    /// While true, _HandleInput ignores every input.
    /// </summary>
    private bool _overlayActive;

    public event Action<string, float> action;


    protected void Start(){
        Init();
    }

    public void Init(){
        if(_initialized) return;
        // Keeps the manager's object across scene loads.
        DontDestroyOnLoad(this);

        _inputMethodMappings = new List<InputMethodMapping>();
        _inputMappingFilters = new List<AbstractInputMappingFilter>();
        _initialized = true;

        #region Steam Input
        if (SteamManager.Initialized)
		{
			_gameOverlayActivated = Callback<GameOverlayActivated_t>.Create(_HandleGameOverlayActivated);
		}
        #endregion
    }
    protected void OnDestroy(){
        Cleanup();
    }

    public override void Cleanup(){
        base.Cleanup();

        // Unsubscribes from every registered input method; the mappings themselves are kept.
        if(_inputMethodMappings != null){
            foreach(InputMethodMapping mapping in _inputMethodMappings){
                mapping.inputMethod.input -= _HandleInput;
            }
        }
        if(_gameOverlayActivated != null){
            _gameOverlayActivated.Unregister();
        }
    }

    public void AddInputMethod(AbstractInputMethod inputMethod){
        AddInputMethod(inputMethod, null);
    }
    public void AddInputMethod(AbstractInputMethod inputMethod, List<InputMapping> mapping){
        _CheckInit();
        // Registration is by object identity. Adding the same method again only logs a warning and
        // leaves its mappings untouched.
        if(_GetInputMethodMappingByInputMethod(inputMethod) == null){
            // The input method's transform is parented under the manager's object.
            inputMethod.transform.parent = gameObject.transform;
            InputMethodMapping inputMethodMapping = new InputMethodMapping();
            inputMethodMapping.inputMethod = inputMethod;
            inputMethodMapping.mapping = new Dictionary<string, List<InputMapping>>();
            _inputMethodMappings.Add(inputMethodMapping);
            if(mapping != null){
                foreach(InputMapping inputMapping in mapping){
                    _MapInput(inputMethodMapping, inputMapping);
                }
            }
            inputMethod.input += _HandleInput;
        }else{
            Debug.LogWarning("InputMethod [" + inputMethod.id + "] already added!");
        }
    }
    public void MapInput(string inputMethodId, string inputId, string actionId){
        // The id lookup returns the first registered method whose id matches, so when methods
        // share an id, the later ones can only be reached through the object overload.
        InputMethodMapping mapping = _GetInputMethodMappingById(inputMethodId);
        if(mapping != null){
            _MapInput(mapping, inputId, actionId);
        }else{
            Debug.LogError("Unknown InputMethod with ID [" + inputMethodId + "]!");
        }
    }
    public void MapInput(AbstractInputMethod inputMethod, string inputId, string actionId){
        // A null method only logs an error and maps nothing.
        if(inputMethod != null){
            InputMethodMapping mapping = _GetInputMethodMappingByInputMethod(inputMethod);
            if(mapping != null){
                _MapInput(mapping, inputId, actionId);
            }else{
                Debug.LogError("Unknown InputMethod with ID [" + inputMethod.id + "]!");
            }
        }else{
            Debug.LogError("NULL InputMethod passed!");
        
        }
    }

    /// <summary>
    /// Filters run in the order they were added.
    /// </summary>
    public void AddInputMappingFilter(AbstractInputMappingFilter filter){
        _inputMappingFilters.Add(filter);
    }


    #region Helpers
    private void _CheckInit(){
        if(!_initialized){
            Init();
        }
    }
    private InputMethodMapping _GetInputMethodMappingById(string inputMethodId){
        foreach(InputMethodMapping mapping in _inputMethodMappings){
            if(mapping.inputMethod.id == inputMethodId){
                return mapping;
            }
        }
        return null;
    }
    private InputMethodMapping _GetInputMethodMappingByInputMethod(AbstractInputMethod inputMethodIn){
        foreach(InputMethodMapping mapping in _inputMethodMappings){
            if(mapping.inputMethod == inputMethodIn){
                return mapping;
            }
        }
        return null;
    }
    private void _MapInput(InputMethodMapping inputMethodMapping, string inputId, string actionId){
        _MapInput(inputMethodMapping, new InputMapping(inputId, actionId));
    }
    private void _MapInput(InputMethodMapping inputMethodMapping, InputMapping inputMapping){
        // Several mappings may share an input id, so one input can trigger several actions, and
        // the same pair added twice fires its action twice.
        if(!inputMethodMapping.mapping.ContainsKey(inputMapping.inputId)){
            inputMethodMapping.mapping.Add(inputMapping.inputId, new List<InputMapping>());
        }
        inputMethodMapping.mapping[inputMapping.inputId].Add(inputMapping);
    }
    protected void _OnAction(string id, float value){
        if(action != null) action(id, value);
    }
    #region Handlers
    private void _HandleInput(AbstractInputMethod inputMethod, string inputId, string controllerId, float value){
        if(_overlayActive) return;
        foreach(InputMethodMapping mapping in _inputMethodMappings){
            // Only the entry for the method that raised the event is used.
            if(mapping.inputMethod == inputMethod){
                if(mapping.mapping.ContainsKey(inputId)){
                    foreach(InputMapping inputMapping in mapping.mapping[inputId]){
                        string actionId = inputMapping.actionId;
                        foreach(AbstractInputMappingFilter filter in _inputMappingFilters){
                            // Each filter receives the action id and value produced by the
                            // previous filter.
                            filter.Filter(inputMethod, controllerId, actionId, value, out actionId, out value);
                        }
                        //need to fire this off with the controllerId too so actions can be specs
                        _OnAction(actionId, value);
                        // Example: action JUMP from controller 2 raises JUMP and then JUMP2. A
                        // null controller id, as AxesInputMethod sends, concatenates to nothing,
                        // so JUMP is raised twice.
                        _OnAction(actionId + controllerId, value);
                    }
                }
            }
        }
    }
    private void _HandleGameOverlayActivated(GameOverlayActivated_t param){
        // The Steam flag is a numeric field; any non-zero value means the overlay is open.
        _overlayActive = param.m_bActive != 0;
    }
    #endregion
    #endregion


}
