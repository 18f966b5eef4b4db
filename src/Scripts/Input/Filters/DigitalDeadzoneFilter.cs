/*
 * Turns an analog value into a digital -1, 0 or 1 for each input id. Separate on and off
 * thresholds keep an active direction on until the value drops past the off threshold. Two
 * dictionaries keyed by input id store the last raw value and the last digital output. The first
 * sample for an id uses only the on thresholds and is always dispatched. Later samples are
 * dispatched only when the digital value changes, unless dispatchOnlyOnChange is false. Ids with
 * no deadzone are forwarded raw.
 */
using UnityEngine;
using System.Collections.Generic;

public class DigitalDeadZoneFilter : AbstractFilter{
    struct DeadzoneData{
        public float positiveThresholdOn;
        public float positiveThresholdOff;
        public float negativeThresholdOn;
        public float negativeThresholdOff;
    }

    private Dictionary<string, DeadzoneData> _deadzones;
    private Dictionary<string, float> _previousInputs;
    private Dictionary<string, int> _previousFilteredValues;

    /// <summary>
    /// When false, every sample of a registered input is dispatched, even if its digital value
    /// repeats.
    /// </summary>
    public bool dispatchOnlyOnChange = true;

    public DigitalDeadZoneFilter(){
    }

    public override void Init(){
        if(_initialized) return;
        _deadzones = new Dictionary<string, DeadzoneData>();
        _previousInputs = new Dictionary<string, float>();
        _previousFilteredValues = new Dictionary<string, int>();

        _initialized = true;

    }
    /// <summary>
    /// On and off are equal here, so the direction turns off at the same point it turns on.
    /// </summary>
    public void AddDeadzone(string inputId, float threshold){
        AddDeadzone(inputId, threshold, threshold, -threshold, -threshold);
    }
    /// <summary>
    /// The negative side mirrors the positive: on 0.6 and off 0.3 give -0.6 and -0.3.
    /// </summary>
    public void AddDeadzone(string inputId, float thresholdOn, float thresholdOff){
        AddDeadzone(inputId, thresholdOn, thresholdOff, -thresholdOn, -thresholdOff);
    }
    public void AddDeadzone(string inputId, float positiveThresholdOn, float positiveThresholdOff, float negativeThresholdOn, float negativeThresholdOff){
        if(!_initialized) Init();
        if(!_deadzones.ContainsKey(inputId)){
            DeadzoneData deadzoneData;
            deadzoneData.positiveThresholdOn = positiveThresholdOn;
            deadzoneData.positiveThresholdOff = positiveThresholdOff;
            deadzoneData.negativeThresholdOn = negativeThresholdOn;
            deadzoneData.negativeThresholdOff = negativeThresholdOff;

            _deadzones.Add(inputId, deadzoneData);
        }
    }
    protected override void _HandleInput(AbstractInputMethod inputMethod, string inputId, string controllerId, float value){
        if(_deadzones.Count > 0 && _deadzones.ContainsKey(inputId)){
            int filteredValue = 0;

            DeadzoneData deadzoneData = _deadzones[inputId];
    
            // This dictionary only records whether the id has been seen before. The stored raw
            // value is not read anywhere else.
            if(_previousInputs.ContainsKey(inputId)){
                int previousFilteredValue = _previousFilteredValues[inputId];
                if(value > 0){
                    // && binds tighter than ||. With on 0.6 and off 0.3, starting at 0: 0.5 gives
                    // 0, 0.7 gives 1, 0.4 still gives 1, and 0.2 gives 0.
                    if(value > deadzoneData.positiveThresholdOn || previousFilteredValue == 1 && value > deadzoneData.positiveThresholdOff){
                        filteredValue = 1;
                    }
                }
                if(value < 0){
                    if(value < deadzoneData.negativeThresholdOn || previousFilteredValue == -1 && value < deadzoneData.negativeThresholdOff){
                        filteredValue = -1;                  
                    }
                }
                // The comparison has to happen before the stored value is overwritten below.
                bool filteredValueHasChanged = filteredValue != _previousFilteredValues[inputId];
                _previousInputs[inputId] = value;
                _previousFilteredValues[inputId] = filteredValue;
                if(filteredValueHasChanged || !dispatchOnlyOnChange) _OnInput(inputId, controllerId, filteredValue);   
            }else{
                if(value > 0 && value > deadzoneData.positiveThresholdOn){
                    filteredValue = 1;
                }else if(value < 0 && value < deadzoneData.negativeThresholdOn){
                    filteredValue = -1;
                }
                _previousInputs.Add(inputId, value);
                _previousFilteredValues.Add(inputId, filteredValue);
                // The first sample is always dispatched, even when it is 0, so listeners start
                // with a known state.
                _OnInput(inputId, controllerId, filteredValue);
            }
        }else{
            // Unregistered ids send the raw float, not a digital value.
            _OnInput(inputId, controllerId, value);
        }
    }
}
