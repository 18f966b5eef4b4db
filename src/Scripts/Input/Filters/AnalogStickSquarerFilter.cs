/*
 * Filter that turns paired horizontal and vertical stick inputs into movement along one axis at a
 * time. It caches the latest raw value of each axis. Whenever either member of a configured pair
 * changes, it emits both axes, with only the dominant axis non-zero, and both axes zero inside a
 * circular deadzone. The axis that won last time gets an advantage through regionScaleFactor,
 * which keeps the output from flipping when the stick is near a diagonal. Inputs that belong to no
 * pair pass through unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalogStickDividerFilter : AbstractFilter{
    public InputIdPair[] inputIdPairs;
    /// <summary>
    /// Radius compared against the stick vector; with 0.6 the squared length must exceed 0.36.
    /// </summary>
    public float deadzone = .6f;
    /// <summary>
    /// Multiplier applied to the previously dominant axis when the two magnitudes are compared.
    /// </summary>
    public float regionScaleFactor = 2f;

    /// <summary>
    /// Latest raw value and latest emitted value per input id; a missing entry counts as 0.
    /// </summary>
    private Dictionary<string, float> _cachedInputs;
    private Dictionary<string, float> _cachedFilteredInputs;

    public AnalogStickDividerFilter(){
    }
	public override void Init(){
        if(_initialized) return;
        _initialized = true;
        _cachedInputs = new Dictionary<string, float>();
        _cachedFilteredInputs = new Dictionary<string, float>();

    }

    private void _CapInput(AbstractInputMethod inputMethod, string controllerId, string horizontalInputId, string verticalInputId){
        float horizontalValue = 0;
        float formerHorizontalValue = 0;
        if(_cachedInputs.ContainsKey(horizontalInputId)) horizontalValue = _cachedInputs[horizontalInputId];
        if(_cachedFilteredInputs.ContainsKey(horizontalInputId)) formerHorizontalValue = _cachedFilteredInputs[horizontalInputId];

        float verticalValue = 0;
        float formerVerticalValue = 0;
        if(_cachedInputs.ContainsKey(verticalInputId)) verticalValue = _cachedInputs[verticalInputId];
        if(_cachedFilteredInputs.ContainsKey(verticalInputId)) formerVerticalValue = _cachedFilteredInputs[verticalInputId];

        // Example: horizontal 0.5 and vertical 0.4 give 0.41 > 0.36. If vertical was last emitted
        // at 0.7 and horizontal at 0, verticalBias is 2 and 0.5 < 0.8, so vertical stays dominant.
        // With no history, 0.5 > 0.4 and horizontal wins. Equal products go to vertical.
        if(verticalValue * verticalValue + horizontalValue * horizontalValue > deadzone * deadzone){
            float bias = 1f;
            float verticalBias = 1f;
            if(Mathf.Abs(formerVerticalValue) > Mathf.Abs(formerHorizontalValue)){
                verticalBias = regionScaleFactor;
            }
            if(Mathf.Abs(formerHorizontalValue) > Mathf.Abs(formerVerticalValue)){
                bias = regionScaleFactor;
            }
            if(Mathf.Abs(horizontalValue * bias) > Mathf.Abs(verticalValue * verticalBias)){
                //horizontal takes priority
                _OutputValue(controllerId, horizontalInputId, horizontalValue);
                _OutputValue(controllerId, verticalInputId, 0);
            }else{
                //vertical takes priority
                _OutputValue(controllerId, horizontalInputId, 0);
                _OutputValue(controllerId, verticalInputId, verticalValue);
            }
        }else{
            _OutputValue(controllerId, horizontalInputId, 0);
            _OutputValue(controllerId, verticalInputId, 0);
        }
    }

    private void _OutputValue(string controllerId, string inputId, float value){
        // The value recorded here is what the next comparison reads as the former value.
        _cachedFilteredInputs[inputId] = value;
        _OnInput(inputId, controllerId, value);
    }
    protected override void _HandleInput(AbstractInputMethod inputMethod, string inputId, string controllerId, float value){
        if(inputIdPairs != null){
            // Only the first pair that contains the id is used.
            foreach(InputIdPair pair in inputIdPairs){
                if(inputId == pair.horizontalInputId){
                    _cachedInputs[inputId] = value;
                    _CapInput(inputMethod, controllerId, inputId, pair.verticalInputId);
                    return;
                }else if(inputId == pair.verticalInputId){
                    _cachedInputs[inputId] = value;
                    _CapInput(inputMethod, controllerId, pair.horizontalInputId, inputId);
                    return;
                }
            }
        }
        _OnInput(inputId, controllerId, value);
    }
}

/// <summary>
/// Names the two input ids that the filter treats as one stick.
/// </summary>
public class InputIdPair{
    public string horizontalInputId;
    public string verticalInputId;

    public InputIdPair(string horizontalInputIdIn, string verticalInputIdBIn){
        horizontalInputId = horizontalInputIdIn;
        verticalInputId = verticalInputIdBIn;
    }
}
