/*
 * Polls the devices in ControllerManager's four slots every frame and forwards each control whose
 * value changed through _OnInput. Each report is tagged with a control-type name and a
 * CONTROLLER_n slot name. Init fills the table of control-type names once, and only when a
 * GameObject named InControl is in the scene.
 */
using InControl;
using UnityEngine;

public class InControlInputMethod : AbstractInputMethod {
  /// <summary>
  /// Indices below this are read as InputControlType values, and the rest, up to
  /// _CONTROL_TYPE_NAME_COUNT, as AxisInputControlType values; both Init and Update rely on this
  /// split.
  /// </summary>
  private const int _INPUT_CONTROL_TYPE_COUNT = 81;
  private const int _CONTROL_TYPE_NAME_COUNT = 88;

  private bool _initialized;

  private string[] _controllerNames = new []{
    "CONTROLLER_1",
    "CONTROLLER_2",
    "CONTROLLER_3",
    "CONTROLLER_4",
  };

  /// <summary>
  /// Indexed by the same j used in Update, so the name passed to _OnInput matches the control that
  /// was read.
  /// </summary>
  private string[] _controlTypeNames = new string[_CONTROL_TYPE_NAME_COUNT];

  private void Start() {
    Init();
  }

  public void Init() {
    if(_initialized) {
      return;
    }

    // Drag the InControl prefab from Prefabs/ to the scene to add an InControlBehavior & InControlInputModule in the canvas
    GameObject inControlObj = GameObject.Find("InControl");
    // Returning here leaves _initialized false, so a later Init call tries again.
    if(inControlObj == null) {
      Debug.LogError("No InControl Manager found, create one using GameObject > Create Other > InControl > Manager!");
      return;
    }

    for(int i = 0; i < _controlTypeNames.Length; ++i) {
      if(i < _INPUT_CONTROL_TYPE_COUNT) {
        _controlTypeNames[i] = ((InputControlType)i).ToString();
      }else {
        _controlTypeNames[i] = ((AxisInputControlType)i).ToString();
      }
    }

    _initialized = true;
  }

  private void _CheckInit() {
    if(!_initialized) {
      Init();
    }
  }

  private void Update() {
    InputDevice inputDevice = null;
    string controllerName = string.Empty;
    InputControlBase control = null;

    for(int i = 0; i < MonoBehaviourSingleton<ControllerManager>.instance.inputDevices.Length; i++) {
      inputDevice = MonoBehaviourSingleton<ControllerManager>.instance.inputDevices[i];
      if(inputDevice != null) {
        // Slot i maps to the i-th name, so this array needs an entry for each ControllerManager
        // slot.
        controllerName = _controllerNames[i];
        for(int j = 0; j < _controlTypeNames.Length; ++j) {
          if(j < _INPUT_CONTROL_TYPE_COUNT) {
            control = inputDevice.GetControl((InputControlType)j);
          }else {
            // Only the six listed axis values map to a control; every other index gives null and
            // is skipped.
            switch(j) {
              case (int)AxisInputControlType.LeftStickX:
                control = inputDevice.LeftStickX;
                break;
              case (int)AxisInputControlType.LeftStickY:
                control = inputDevice.LeftStickY;
                break;
              case (int)AxisInputControlType.RightStickX:
                control = inputDevice.RightStickX;
                break;
              case (int)AxisInputControlType.RightStickY:
                control = inputDevice.RightStickY;
                break;
              case (int)AxisInputControlType.DPadX:
                control = inputDevice.DPadX;
                break;
              case (int)AxisInputControlType.DPadY:
                control = inputDevice.DPadY;
                break;
              default:
                control = null;
                break;
            }
          }

          // Only changed controls are reported, so a held button or a still stick sends nothing.
          if(control != null && control.HasChanged) {
            _OnInput(_controlTypeNames[j], controllerName, control.Value);
          }
        }
      }
    }
  }
}
