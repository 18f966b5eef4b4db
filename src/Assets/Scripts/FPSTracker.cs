/*
 * Persistent singleton component that measures the frame rate on every Update and publishes a
 * smoothed value about every half second through fpsUpdated. It can also draw that value on screen
 * with immediate-mode GUI. Each per-frame rate is timeScale divided by deltaTime, so time scaling
 * cancels out, and each rate feeds both the running totals and the current window.
 */
using UnityEngine;
using System;

public class FPSTracker : MonoBehaviourSingleton<FPSTracker>{
    /// <summary>
    /// Length in seconds of each averaging window for fps.
    /// </summary>
    private const float _UPDATE_INTERVAL = 0.5f;

    /// <summary>
    /// Mean of the per-frame rates in the last window, not frames divided by time: frames of 0.01 s
    /// and 0.04 s give (100 + 25) / 2 = 62.5, whereas two frames in 0.05 s would be 40.
    /// </summary>
    public float fps{ get; private set; }
    public float rawFps{ get; private set; }
    public uint totalFrames{ get; private set; }
    public float totalAccumulatedFPS{ get; private set; }

    public bool showFpsCounter = false;
    public string fpsCounterPrefix = "Current FPS: ";
    public string fpsCounterPostfix = string.Empty;

    public event Action<float> fpsUpdated;

    private float _intervalFrames;
    private float _intervalAccumulatedFPS;
    private float _intervalTimeLeft;

    private GUIStyle _fpsStyle;
    private Rect _fpsRect;


    private bool _initialized = false;

    protected void Start(){
        _Init();
    }

    private void _Init(){
        if(_initialized) return;

        // Keeps the tracker's object across scene loads.
        DontDestroyOnLoad(this);

        _fpsStyle = new GUIStyle();
        GUIStyleState fpsStyleState = new GUIStyleState();
        fpsStyleState.background = null;
        fpsStyleState.textColor = Color.white;
        _fpsStyle.normal = fpsStyleState;
        _fpsStyle.active = fpsStyleState;
        _fpsStyle.fontSize = 15;

        //set up Rect for fps counter
        _fpsRect = new Rect(10, 10, 200, 200);

        Reset();
    }
    /// <summary>
    /// Overrides the base hook that runs on destroy and on quit; nothing here needs releasing.
    /// </summary>
    public override void Cleanup(){
    }

    public void Reset(){
        totalFrames = 0;
        totalAccumulatedFPS = 0f;
        _ResetIntervals();
    }

    //dirt simple fps counter based on frame interval timing
    void OnGUI(){
    	// Draws the smoothed value with two decimals between the prefix and postfix, so 59.876
    	// shows as 59.88.
    	if (showFpsCounter)
    		GUI.TextField(_fpsRect, fpsCounterPrefix + string.Format("{0:F2}", fps) + fpsCounterPostfix, _fpsStyle);
    }

    void Update(){
        totalFrames++;
        // Example: timeScale 1 and deltaTime 0.02 add 50.
        totalAccumulatedFPS += Time.timeScale / Time.deltaTime;

        rawFps = Time.timeScale / Time.deltaTime;

        _intervalTimeLeft -= Time.deltaTime;
        _intervalAccumulatedFPS += Time.timeScale / Time.deltaTime;
        _intervalFrames++;
        
        if(_intervalTimeLeft <= 0.0f)
        {
            fps = _intervalAccumulatedFPS / _intervalFrames;
            _OnFPSUpdated();
            _ResetIntervals();   
        }
    } 
    private void _ResetIntervals(){
        _intervalFrames = 0;
        _intervalAccumulatedFPS = 0.0f;
        // Adds the window length rather than setting it, so any overshoot carries over: a window
        // ending at -0.01 leaves 0.49 for the next one, and at startup 0 becomes 0.5.
        _intervalTimeLeft += _UPDATE_INTERVAL;
    }

    private void _OnFPSUpdated(){
        if(fpsUpdated != null) fpsUpdated(fps);
    }
}
