/*
 * Chooses which InputViewProfile drives on-screen button prompts. Profiles are registered by
 * integer id, and a separate map points controller names at those ids. Selecting a profile by name
 * or by id stores it in currentProfile, pushes its text replacements to LanguageManager as global
 * replacements, and then raises profileChanged, in that order, so listeners see the replacements
 * already in place. When autoUpdate is turned on, it subscribes to
 * ControllerManager.devicesUpdated and re-selects from the first device each time the slots
 * change; Cleanup drops that subscription.
 */
using InControl;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputViewManager : Singleton<InputViewManager> {
  public event Action profileChanged;

  public InputViewProfile currentProfile;

  private Dictionary<int, InputViewProfile> _profiles;
  private Dictionary<string, int> _profileByControllerName;
  private bool _autoUpdate;

  private InputViewProfile _defaultProfile;

  public InputViewManager() {
    _profiles = new Dictionary<int, InputViewProfile>();
    _profileByControllerName = new Dictionary<string, int>();
  }

  public override void Cleanup() {
    if(MonoBehaviourSingleton<ControllerManager>.exists) {
      MonoBehaviourSingleton<ControllerManager>.instance.devicesUpdated -= _HandleDevicesUpdated;
    }
  }

  public void Init() {

  }

  /// <summary>
  /// An unknown name falls back to the default profile only when allowDefault is true and a default
  /// is registered; otherwise currentProfile stays as it was and no event fires. A known name is
  /// resolved through the int overload, which gets its own default allowDefault of true.
  /// </summary>
  public void UpdateInputViews(string controllerName, bool allowDefault = true) {
    if(_profileByControllerName.ContainsKey(controllerName)) {
      UpdateInputViews(_profileByControllerName[controllerName]);
    }else if(allowDefault && _defaultProfile != null) {
      currentProfile = _defaultProfile;
      Singleton<LanguageManager>.instance.RegisterGlobalReplacements(currentProfile.GetTextReplacements());
      _OnProfileChanged();
    }
  }

  public void UpdateInputViews(int profileId, bool allowDefault = true) {
    if(_profiles.ContainsKey(profileId)) {
      currentProfile = _profiles[profileId];
      Singleton<LanguageManager>.instance.RegisterGlobalReplacements(currentProfile.GetTextReplacements());
      _OnProfileChanged();
    }else if(allowDefault && _defaultProfile != null) {
      currentProfile = _defaultProfile;
      Singleton<LanguageManager>.instance.RegisterGlobalReplacements(currentProfile.GetTextReplacements());
      _OnProfileChanged();
    }
  }

  /// <summary>
  /// Returns -1 for a name with no registered mapping.
  /// </summary>
  public int GetInputViewProfileId(string controllerName) {
    if(_profileByControllerName.ContainsKey(controllerName)) {
      return _profileByControllerName[controllerName];
    }else {
      return -1;
    }
  }

  /// <summary>
  /// Resolves the name to an id and then to a profile, falling back the same way UpdateInputViews
  /// does; returns null when neither a mapping nor an allowed default applies.
  /// </summary>
  public InputViewProfile GetInputViewProfile(string controllerName, bool allowDefault = true) {
    if(_profileByControllerName.ContainsKey(controllerName)) {
      return _profiles[_profileByControllerName[controllerName]];
    }else if(allowDefault && _defaultProfile != null) {
      return _defaultProfile;
    }else {
      return null;
    }
  }

  public InputViewProfile GetInputViewProfile(int profileId) {
    if(_profiles.ContainsKey(profileId)) {
      return _profiles[profileId];
    }else {
      return null;
    }
  }

  /// <summary>
  /// Dictionary.Add throws on an id that is already registered, so each id can be registered only
  /// once.
  /// </summary>
  public void RegisterInputViewProfile(int profile, InputViewProfile inputViewProfile) {
    _profiles.Add(profile, inputViewProfile);
  }

  /// <summary>
  /// Several names may point at one id, but each name can be added only once, since Add throws on a
  /// repeated name.
  /// </summary>
  public void RegisterControllerName(string controllerName, int profile) {
    _profileByControllerName.Add(controllerName, profile);
  }

  public void RegisterDefaultProfile(InputViewProfile profile) {
    _defaultProfile = profile;
  }

  public bool autoUpdate {
    get {
      return _autoUpdate;
    }

    // Goes through _SetAutoUpdate, which does nothing when the value is unchanged.
    set {
      _SetAutoUpdate(value);
    }
  }

  /// <summary>
  /// With no device in any slot, this selects profile id 0, the value of InputViewProfile.KEYBOARD,
  /// and falls back to the default profile if id 0 is not registered.
  /// </summary>
  private void _UpdateMainControllerView() {
    InputDevice firstDevice = MonoBehaviourSingleton<ControllerManager>.instance.firstDevice;
    if(firstDevice != null) {
      Singleton<InputViewManager>.instance.UpdateInputViews(firstDevice.Name);
    }else {
      Singleton<InputViewManager>.instance.UpdateInputViews(0);
    }
  }

  private void _OnProfileChanged() {
    if(profileChanged != null) {
      profileChanged();
    }
  }
  
  private void _HandleDevicesUpdated(bool devicesDisconnected) {
    _UpdateMainControllerView();
  }

  /// <summary>
  /// Turning this on subscribes and refreshes at once, so the view matches devices that are already
  /// connected. The changed-value guard keeps the handler from being added twice.
  /// </summary>
  private void _SetAutoUpdate(bool autoUpdate) {
    if(_autoUpdate != autoUpdate) {
      _autoUpdate = autoUpdate;

      if(_autoUpdate) {
        MonoBehaviourSingleton<ControllerManager>.instance.devicesUpdated += _HandleDevicesUpdated;
        _UpdateMainControllerView();
      }else {
        MonoBehaviourSingleton<ControllerManager>.instance.devicesUpdated -= _HandleDevicesUpdated;
      }
    }
  }
}
