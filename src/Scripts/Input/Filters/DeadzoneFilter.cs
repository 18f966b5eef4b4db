/*
 * Lets an input value through only when it lies outside a deadzone set for its input id; ids with
 * no deadzone pass unchanged. AddDeadzone calls Init itself if needed, but _HandleInput reads the
 * dictionary directly, so Init or AddDeadzone must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeadzoneFilter : AbstractFilter{
    struct DeadzoneData{
        public float positiveThreshold;
        public float negativeThreshold;
    }


    private Dictionary<string, DeadzoneData> _deadzones;

    public override void Init(){
        if(_initialized) return;
        _deadzones = new Dictionary<string, DeadzoneData>();

        _initialized = true;

    }
    /// <summary>
    /// Makes a symmetric deadzone: a threshold of 0.2 gives limits of 0.2 and -0.2.
    /// </summary>
    public void AddDeadzone(string inputId, float threshold){
        AddDeadzone(inputId, threshold, -threshold);
    }
    public void AddDeadzone(string inputId, float positiveThreshold, float negativeThreshold){
        if(!_initialized) Init();
        // A repeated id is ignored, so the first thresholds stay in place.
        if(!_deadzones.ContainsKey(inputId)){
            DeadzoneData deadzoneData;
            deadzoneData.positiveThreshold = positiveThreshold;
            deadzoneData.negativeThreshold = negativeThreshold;
            _deadzones.Add(inputId, deadzoneData);
        }
    }
    protected override void _HandleInput(AbstractInputMethod inputMethod, string inputId, string controllerId, float value){
        if(_deadzones.Count > 0 && _deadzones.ContainsKey(inputId)){
            DeadzoneData deadzoneData = _deadzones[inputId];
            // Values inside the limits, and exactly 0, are dropped rather than sent as zero. With
            // limits of 0.2 and -0.2, 0.15 is dropped and 0.25 is forwarded unscaled as 0.25.
            if((value > 0 && value > deadzoneData.positiveThreshold) || (value < 0 && value < deadzoneData.negativeThreshold)){
                _OnInput(inputId, controllerId, value);
            }
        }else{
            _OnInput(inputId, controllerId, value);
        }
    }
}
