/*
 * Assigns connected InControl devices to four player slots and keeps them across scene loads.
 * InControl attach and detach events only mark the slots dirty and set a deadline one second
 * ahead, and each new event pushes that deadline back. Update runs _UpdateSlots once the deadline
 * passes, so a burst of events causes one rebuild. Locked slots keep their device while unlocked
 * slots are refilled in score order, and a locked slot whose device is no longer attached opens a
 * disconnect popup. Listeners follow all this through devicesUpdatePending, devicesUpdated,
 * deviceDisconnected, deviceLocksUpdated and disconnectPopupClosed.
 */
using InControl;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ControllerManager : MonoBehaviourSingleton<ControllerManager> {
  public event Action devicesUpdatePending;
  public event Action<bool> devicesUpdated;
  public event Action deviceDisconnected;
  public event Action deviceLocksUpdated;
  public event Action disconnectPopupClosed;

  /// <summary>
  /// Slot i corresponds to controllerNames[i]; a null entry means an empty slot.
  /// </summary>
  public InputDevice[] inputDevices = new InputDevice[4];
  /// <summary>
  /// Parallel to inputDevices: a locked slot survives _UpdateSlots with its device, even when that
  /// device is no longer attached.
  /// </summary>
  private bool[] _lockedDevices = new bool[4];

  /// <summary>
  /// Seconds of real time to wait after the last attach or detach event before rebuilding the
  /// slots.
  /// </summary>
  private float _CONTROLLER_UPDATE_DELAY = 1f;
  private float _timeUntilUpdate;
  private bool _dirty;

  private MessagePopup _disconnectPopup;

  public static string[] controllerNames = new []{
    "CONTROLLER_1",
    "CONTROLLER_2",
    "CONTROLLER_3",
    "CONTROLLER_4",
  };

  public List<string> usedControllers;

  public InputDevice firstDevice {
    get {
      return _GetFirstDevice();
    }
  }

  public int deviceCount {
    get {
      return _GetDeviceCount();
    }
  }

  public float lastUpdateTime { get; private set; }

  private void Awake() {
    if(Settings.debug.debugControllers) {
      gameObject.AddComponent<ControllerDebugger>();
    }

    DontDestroyOnLoad(gameObject);

    _AddInitialDevices();

    InControl.InputManager.OnDeviceAttached += _HandleDeviceAttached;
    InControl.InputManager.OnDeviceDetached += _HandleDeviceDetached;
  }

  public override void Cleanup() {
    InControl.InputManager.OnDeviceAttached -= _HandleDeviceAttached;
    InControl.InputManager.OnDeviceDetached -= _HandleDeviceDetached;

    _CleanupDisconnectPopup();
  }

  /// <summary>
  /// Maps a CONTROLLER_n name to its slot's device; an unknown name gives null.
  /// </summary>
  public InputDevice GetDeviceForControllerId(string controllerId) {
    int index = Array.IndexOf(controllerNames, controllerId);
    if(index >= 0 && index < inputDevices.Length) {
      return inputDevices[index];
    }
    return null;
  }

  public void Update() {
    // Uses real time, so the delay keeps running even when Time.timeScale is zero.
    if(_dirty && Time.realtimeSinceStartup >= _timeUntilUpdate) {
      _UpdateSlots();
    }
  }

  /// <summary>
  /// An out-of-range slot, including the -1 that LockControllerSlotById gets for an unknown id,
  /// locks nothing but still raises deviceLocksUpdated.
  /// </summary>
  public void LockControllerSlot(int slot) {
    if(slot >= 0 && slot < _lockedDevices.Length) {
      _lockedDevices[slot] = true;
    }
    _OnDeviceLocksUpdated();
  }

  public bool IsSlotLocked(int slot) {
    return _lockedDevices[slot];
  }

  public void LockControllerSlotById(string controllerId) {
    int index = new List<string>(controllerNames).IndexOf(controllerId);
    LockControllerSlot(index);
  }

  public void UnlockControllerSlots() {
    for(int i = 0; i < _lockedDevices.Length; i++) {
      _lockedDevices[i] = false;
    }
    _OnDeviceLocksUpdated();
  }

  /// <summary>
  /// Clears every slot and lock, then rebuilds at once instead of waiting for the debounce.
  /// </summary>
  public void Reset() {
    for(int i = 0; i < inputDevices.Length; i++) {
      inputDevices[i] = null;
      _lockedDevices[i] = false;
    }
    _OnDeviceLocksUpdated();
    _UpdateSlots();
  }

  /// <summary>
  /// Returns the first slot that is empty or holds a detached device, or 4 (the array length) when
  /// all four hold attached devices.
  /// </summary>
  public int GetKeyboardSlot() {
    for(int i = 0; i < inputDevices.Length; i++) {
      if(inputDevices[i] == null || !inputDevices[i].IsAttached) {
        return i;
      }
    }
    return inputDevices.Length;
  }

  private void _UpdateSlots() {
    lastUpdateTime = Time.realtimeSinceStartup;

    // Unlocked slots are emptied so they can be refilled by score; locked slots keep their device.
    for(int i = 0; i < inputDevices.Length; i++) {
      if(!_lockedDevices[i]) {
        inputDevices[i] = null;
      }
    }

    List<InputDevice> sortedDevices = _GetAllDevicesSorted();
    // A locked slot's stored device is swapped for the current InControl object with the same name
    // and per-name id, so the slot points at the live instance.
    for(int i = 0; i < inputDevices.Length; i++) {
      for(int j = 0; j < sortedDevices.Count; j++) {
        if(
          inputDevices[i] != null && sortedDevices[j] != null &&
          inputDevices[i].Name == sortedDevices[j].Name &&
          inputDevices[i].id == sortedDevices[j].id
        ) {
          inputDevices[i] = sortedDevices[j];
        }
      }
    }

    for(int i = 0; i < inputDevices.Length; i++) {
      if(!_lockedDevices[i] && inputDevices[i] != null && !inputDevices[i].IsAttached) {
        inputDevices[i] = null;
      }
    }

    // Devices arrive best score first, so with an Xbox pad and a generic pad attached, the Xbox
    // pad takes the lower free slot. _AttachDevice puts a device that already sits in a locked
    // slot back into that slot instead of a second one.
    for(int i = 0; i < sortedDevices.Count; ++i) {
      InputDevice inputDevice = sortedDevices[i];
      if(inputDevice.IsAttached && inputDevice.IsSupportedOnThisPlatform) {
        _AttachDevice(inputDevice);
      }
    }

    bool controllersDisconnected = false;
    // By this point only locked slots can hold a device that is not attached. The first one found
    // raises deviceDisconnected and, if no popup is open, opens one naming that device. The loop
    // stops there, so each rebuild raises the event at most once.
    for(int i = 0; i < inputDevices.Length; i++) {
      if(inputDevices[i] != null && !inputDevices[i].IsAttached) {
        controllersDisconnected = true;
        _OnDeviceDisconnected();

        if(_disconnectPopup == null) {
          Dictionary<string, string> replacements = new Dictionary<string, string> {
            { "{controllerName}", inputDevices[i].Name }
          };

          _disconnectPopup = new MessagePopup(
            LanguageManager.Gets("POPUP_ERROR_CONTROLLER_DISCONNECTED_TITLE"),
            Singleton<LanguageManager>.instance.GetById("POPUP_ERROR_CONTROLLER_DISCONNECTED_MESSAGE", replacements),
            false
          );
          _disconnectPopup.close += _HandleDisconnectClosed;
          _disconnectPopup.Open();
        }
        break;
      }
    }

    // No locked device is missing, so any open popup is closed.
    if(!controllersDisconnected && _disconnectPopup != null) {
      _disconnectPopup.Close();
    }

    _OnDevicesUpdated(controllersDisconnected);

    _dirty = false;
  }

  private List<InputDevice> _GetAllDevicesSorted() {
    List<InputDevice> allDevices = new List<InputDevice>(InControl.InputManager.Devices);

    // Compute IDs based on Names
    Dictionary<string, int> ids = new Dictionary<string, int>();
    for(int i = 0; i < allDevices.Count; ++i) {
      InputDevice inputDevice = allDevices[i];
      if(!ids.ContainsKey(inputDevice.Name)) {
        ids.Add(inputDevice.Name, 0);
      }else {
        ids[inputDevice.Name]++;
      }

      inputDevice.id = ids[inputDevice.Name];
    }

    // Sort
    allDevices.Sort(_SortDevice);

    return allDevices;
  }

  private int _SortDevice(InputDevice deviceA, InputDevice deviceB) {
    return -_GetDeviceScore(deviceA).CompareTo(_GetDeviceScore(deviceB));
  }

  /// <summary>
  /// Names containing xbox score 3, names containing station score 2, and others score 1, with the
  /// match ignoring case. Detached or unsupported devices score 0, so they sort last.
  /// </summary>
  private int _GetDeviceScore(InputDevice device) {
    if(!device.IsAttached || !device.IsSupportedOnThisPlatform) {
      return 0;
    }
    if(device.Name.ToLower().Contains("xbox")) {
      return 3;
    }
    if(device.Name.ToLower().Contains("station")) {
      return 2;
    }
    return 1;
  }

  /// <summary>
  /// Fills the slots straight away in Awake, with all locks cleared and no delay.
  /// </summary>
  private void _AddInitialDevices() {
    lastUpdateTime = Time.realtimeSinceStartup;
    for(int i = 0; i < _lockedDevices.Length; i++) {
      _lockedDevices[i] = false;
    }
    _OnDeviceLocksUpdated();

    List<InputDevice> allDevices = _GetAllDevicesSorted();
    for(int i = 0; i < allDevices.Count; ++i) {
      InputDevice inputDevice = allDevices[i];
      if(inputDevice.IsAttached && inputDevice.IsSupportedOnThisPlatform) {
        _AttachDevice(allDevices[i]);
      }
    }
  }

  private void _OnDeviceUpdatePending() {
    if(devicesUpdatePending != null) {
      devicesUpdatePending();
    }
  }

  private void _OnDevicesUpdated(bool controllersDisconnected) {
    if(devicesUpdated != null) {
      devicesUpdated(controllersDisconnected);
    }
  }

  private void _OnDevicesUpdatePending() {
    if(devicesUpdatePending != null) {
      devicesUpdatePending();
    }
  }

  private void _OnDeviceDisconnected() {
    if(deviceDisconnected != null) {
      deviceDisconnected();
    }
  }

  private void _OnDeviceLocksUpdated() {
    if(deviceLocksUpdated != null) {
      deviceLocksUpdated();
    }
  }

  private void _OnDisconnectPopupClosed() {
    if(disconnectPopupClosed != null) {
      disconnectPopupClosed();
    }
  }

  /// <summary>
  /// A device matching a slot by name and id replaces that slot's entry; otherwise it takes the
  /// first empty slot. If all four slots are filled, the device is left out, and devices that are
  /// not attached are ignored.
  /// </summary>
  private void _AttachDevice(InputDevice inputDevice) {
    OnScreenLog.Add("_AttachDevice(): " + inputDevice.Name);
    if(inputDevice.IsAttached) {
      int index = -1;
      for(int i = 0; i < inputDevices.Length; i++) {
        if(
          inputDevices[i] != null && inputDevices[i].Name == inputDevice.Name &&
          inputDevices[i].id == inputDevice.id
        ) {
          index = i;
          break;
        }
      }

      if(index == -1) {
        for(int i = 0; i < inputDevices.Length; i++) {
          if(inputDevices[i] == null) {
            inputDevices[i] = inputDevice;
            break;
          }
        }
      }else {
        inputDevices[index] = inputDevice;
      }
    }
  }

  private void _HandleDeviceAttached(InputDevice inputDevice) {
    OnScreenLog.Add("_HandleDeviceAttached(): " + inputDevice.Name);
    // Each event moves the deadline, so the rebuild waits until events have stopped for a full
    // second.
    _timeUntilUpdate = Time.realtimeSinceStartup + _CONTROLLER_UPDATE_DELAY;
    _OnDevicesUpdatePending();
    _dirty = true;
  }

  private void _HandleDeviceDetached(InputDevice inputDevice) {
    OnScreenLog.Add("_HandleDeviceDetached(): " + inputDevice.Name);
    _timeUntilUpdate = Time.realtimeSinceStartup + _CONTROLLER_UPDATE_DELAY;
    _OnDevicesUpdatePending();
    _dirty = true;
  }

  private void _HandleControllerDisconnected() {
    OnScreenLog.Add("_HandleControllerDisconnected()");
    _timeUntilUpdate = Time.realtimeSinceStartup + _CONTROLLER_UPDATE_DELAY;
    _OnDevicesUpdatePending();
    _dirty = true;
  }

  /// <summary>
  /// Raises disconnectPopupClosed, then drops the popup so that a later disconnect can open a new
  /// one.
  /// </summary>
  private void _HandleDisconnectClosed(BasePopup obj) {
    _OnDisconnectPopupClosed();
    _CleanupDisconnectPopup();
  }

  private void _CleanupDisconnectPopup() {
    if(_disconnectPopup != null) {
      _disconnectPopup.close -= _HandleDisconnectClosed;
      _disconnectPopup.Cleanup();
      _disconnectPopup = null;
    }
  }

  /// <summary>
  /// Prefers the lowest locked slot with an attached device, then the lowest attached device in any
  /// slot; returns null when none is attached.
  /// </summary>
  private InputDevice _GetFirstDevice() {
    for(int i = 0; i < _lockedDevices.Length; i++) {
      if(_lockedDevices[i] && inputDevices[i] != null && inputDevices[i].IsAttached) {
        return inputDevices[i];
      }
    }

    for(int i = 0; i < inputDevices.Length; i++) {
      if(inputDevices[i] != null && inputDevices[i].IsAttached) {
        return inputDevices[i];
      }
    }

    return null;
  }

  /// <summary>
  /// Counts only attached devices, so a locked slot holding a detached device is not counted.
  /// </summary>
  private int _GetDeviceCount() {
    int count = 0;
    for(int i = 0; i < inputDevices.Length; i++) {
      if(inputDevices[i] != null && inputDevices[i].IsAttached) {
        count++;
      }
    }
    return count;
  }
}
