/*
 * Draws a debug overlay that lists each ControllerManager slot and marks its state with rich-text
 * colours. ControllerManager adds it when the debugControllers setting is on, and it persists
 * across scene loads.
 */
using InControl;
using UnityEngine;

public class ControllerDebugger : MonoBehaviour {
  public void Start() {
    DontDestroyOnLoad(gameObject);
  }

  public void OnGUI() {
    GUIStyle logStyle = GUI.skin.GetStyle("Label");
    logStyle.fontSize = 18;
    logStyle.alignment = TextAnchor.UpperRight;
    logStyle.wordWrap = false;
    logStyle.normal.textColor = Color.magenta;

    GUI.Label(
        new Rect(0.0f, 20.0f, Screen.width, 200.0f),
        _LogDevices(),
        logStyle
    );
  }

  private string _LogDevices() {
    string log = string.Empty;

    if(MonoBehaviourSingleton<ControllerManager>.exists) {
      InputDevice[] inputDevices = MonoBehaviourSingleton<ControllerManager>.instance.inputDevices;
      for(int i = 0; i < inputDevices.Length; i++) {
        InputDevice inputDevice = inputDevices[i];
        string deviceLog = string.Empty;
        if(inputDevice == null) {
          deviceLog = " ___ ";
        } else {
          // Each line shows the device name and its per-name id, or underscores for an empty slot.
          // A detached device is wrapped in red, and the whole line is then wrapped in orange if
          // the slot is locked or green otherwise.
          deviceLog = " " + inputDevice.Name + " [" + inputDevice.id + "] ";
        }

        if(inputDevice != null && !inputDevice.IsAttached) {
          deviceLog = "<color=red>" + deviceLog + "</color>";
        }

        if(MonoBehaviourSingleton<ControllerManager>.instance.IsSlotLocked(i)) {
          deviceLog = "<color=orange>" + deviceLog + "</color>";
        } else {
          deviceLog = "<color=green>" + deviceLog + "</color>";
        }

        log += deviceLog + "\n";
      }

      // The header counts every device InControl knows about, which can differ from the four slots
      // listed below it.
      log = "(" + InControl.InputManager.Devices.Count + ") total, current setup:\n" + log;
    }

    return log;
  }
}
