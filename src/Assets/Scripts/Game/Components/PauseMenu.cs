/*
 * In-game pause overlay built directly on a prefab rather than on BasePopup. The constructor
 * creates the hidden, transparent skin and a Resume, optional Retry and Quit list. Enable shows
 * it, pauses rumble and sound effects, lowers the music, shows controls for the pausing device,
 * fades in over 0.3 seconds and takes an input layer; menu input is only wired once the fade
 * finishes. _Disable undoes the audio, rumble, cursor and input changes at once, fades out, hides
 * the skin and then runs the callback that raises resumeGame, retryGame or quitGame. The enabled
 * flag keeps repeated Enable or Disable calls from stacking.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using InControl;

public class PauseMenu : ICleanup
{
    public event Action quitGame;
    public event Action resumeGame;
    public event Action retryGame;

    private const int _CONTROLS_PANEL_WIDTH = 500;

    private const float _PAUSE_AUDIO_VOLUME = 0.05f;

    private const string RESUME = "RESUME";
    private const string RETRY = "RETRY";
    private const string QUIT = "QUIT";

    private GameObject _popupCanvas;
    private GameObject _popupSkin;
    private CanvasGroup _canvasGroup;
    private Tweener _fadeTween;
    private ListSelectComponent _listSelect;
    private InputActionLayer _inputLayer;
    private float _currentMusicVolume;
    private List<string> _controllerIDs;

    private ControlsExplanationComponent _controlsExplanationComponent;

    public PauseMenu(bool allowRetry)
    {
        _popupCanvas = GameObject.Find("Popup UI");
        _popupSkin = Singleton<ResourceManager>.instance.InstantiateByName("PAUSE_BACKGROUND", Vector3.zero, _popupCanvas);
        _canvasGroup = _popupSkin.GetComponent<CanvasGroup>();
        _canvasGroup.alpha = 0f;

        List<SelectModel> menuItems = new List<SelectModel>();
        menuItems.Add(new MenuItemSelectModel(RESUME, "PAUSE_ITEM_RESUME"));
        if (allowRetry)
        {
            menuItems.Add(new MenuItemSelectModel(RETRY, "PAUSE_ITEM_RETRY"));
        }
        menuItems.Add(new MenuItemSelectModel(QUIT, "PAUSE_ITEM_QUIT"));

        _listSelect = new ListSelectComponent(menuItems, WBTools.FindChildByName(_popupSkin, "Container/MenuContainer"), Vector3.zero, typeof(PopupListSelectElementComponent), false, 13, 60, 260);
        _listSelect.select += _HandleMenuItemSelected;
        _listSelect.Update();

        _popupSkin.SetActive(false);

        enabled = false;
    }

    public void Cleanup()
    {
        Debug.Log ("Cleanup() :: _popupSkin.activeSelf: " + _popupSkin.activeSelf);
        // Resets the global AudioListener volume to full whatever the pause state.
        AudioListener.volume = 1f;
        _CleanupTweener();
        _ClearInputLayer();

        if (_listSelect != null)
        {
            _listSelect.select -= _HandleMenuItemSelected;
        }

        // A visible skin is forced through the fade-out before being destroyed; a hidden one is
        // destroyed right away.
        if (_popupSkin.activeSelf)
        {
            _Disable(_FinalCleanup, true);
        }
        else
        {
            _FinalCleanup();
        }

        if (_controlsExplanationComponent != null)
        {
            _controlsExplanationComponent.Cleanup();
        }
    }

    private void _CleanupTweener()
    {
        if (_fadeTween != null)
        {
            _fadeTween.Kill();
            _fadeTween = null;
        }
    }

    public void Update()
    {
    }

    public void Enable(string controllerId, List<string> controllerIds)
    {
        // Guarded by enabled, so a second Enable while paused does nothing.
        if (!enabled)
        {
            _popupSkin.SetActive(true);

            MonoBehaviourSingleton<RumbleManager>.instance.Pause();

            _controllerIDs = controllerIds;

            InputViewProfile inputViewProfile = null;
            // A null device falls back to the keyboard input view profile.
            InputDevice device = MonoBehaviourSingleton<ControllerManager>.instance.GetDeviceForControllerId(controllerId);
            if(device != null)
            {
                inputViewProfile = Singleton<InputViewManager>.instance.GetInputViewProfile(device.Name, true);
            }
            else
            {
                inputViewProfile = Singleton<InputViewManager>.instance.GetInputViewProfile(PlatformManager.DeviceType.KEYBOARD);
            }

            // The controls panel is rebuilt on every Enable for the device that paused, after the
            // previous one is released.
            if (_controlsExplanationComponent != null)
            {
                _controlsExplanationComponent.Cleanup();
            }
            _controlsExplanationComponent = new ControlsExplanationComponent(WBTools.FindChildByName(_popupSkin, "Container/ControlsExplanationContainer"), inputViewProfile, _CONTROLS_PANEL_WIDTH);

            _currentMusicVolume = MonoBehaviourSingleton<AudioManager>.instance.musicVolume;

            // Music is only lowered when it is above 0.05, but the saved value is written back on
            // Disable either way: 0.8 goes to 0.05 and back to 0.8, while 0.02 stays 0.02.
            if (_PAUSE_AUDIO_VOLUME < _currentMusicVolume)
            {
                MonoBehaviourSingleton<AudioManager>.instance.PauseMusicVolumeTween();
                MonoBehaviourSingleton<AudioManager>.instance.musicVolume = _PAUSE_AUDIO_VOLUME;
            }
            MonoBehaviourSingleton<AudioManager>.instance.PauseAllSfx();

            _listSelect.Select(0);
            _listSelect.Update();

            _CleanupTweener();
            // SetUpdate(true) keeps the fade running while Time.timeScale is 0.
            _fadeTween = _canvasGroup.DOFade(1f, 0.3f).OnComplete(_HandleFadeInFinished).SetUpdate(true);

            enabled = true;

            Cursor.visible = true;

            // The layer is taken now, but _HandleGameAction is attached only in
            // _HandleFadeInFinished, so input during the fade-in is not handled here.
            _inputLayer = Singleton<InputActionManager>.instance.GetNewInputLayer(1);
        }
    }

    public bool enabled
    {
        get;
        private set;
    }

    public void Disable()
    {
        _Disable(null);
    }

    private void _Disable(Action action, bool forceTween = false)
    {
        // forceTween lets Cleanup run the fade-out and its callback even when the menu is already
        // disabled; the state restore below still only runs when enabled.
        if (enabled || forceTween)
        {
            _CleanupTweener();
            _fadeTween = _canvasGroup.DOFade(0f, 0.3f).OnComplete(delegate() { _HandleFadeOutFinished(action); }).SetUpdate(true);
        }

        if (enabled)
        {
            MonoBehaviourSingleton<RumbleManager>.instance.UnPause();

            enabled = false;
            MonoBehaviourSingleton<AudioManager>.instance.musicVolume = _currentMusicVolume;
            MonoBehaviourSingleton<AudioManager>.instance.UnpauseMusicVolumeTween();

            MonoBehaviourSingleton<AudioManager>.instance.ResumeAllSfx();

            Cursor.visible = false;

            _ClearInputLayer();
        }
    }

    private void _ClearInputLayer()
    {
        if (_inputLayer != null)
        {
            // Unsubscribing, clearing and then nulling the layer makes a second call do nothing.
            _inputLayer.action -= _HandleGameAction;
            if (Singleton<InputActionManager>.exists)
            {
                Singleton<InputActionManager>.instance.ClearInputLayer(_inputLayer);
            }
            _inputLayer = null;
        }
    }

    private void _FinalCleanup()
    {
        GameObject.Destroy(_popupSkin);
    }

    private void _OnQuitGame()
    {
        if (quitGame != null)
        {
            quitGame();
        }
    }

    private void _OnResumeGame()
    {
        if (resumeGame != null)
        {
            resumeGame();
        }
    }

    private void _OnRetryGame()
    {
        if (retryGame != null)
        {
            retryGame();
        }
    }

    private void _HandleGameAction(string actionID, float value)
    {
        foreach(string controllerID in _controllerIDs)
        {
            // Any PAUSE action suffixed by one of the playing controller ids resumes the game;
            // with ids "1" and "2", "PAUSE2" closes the menu. Every other action goes to the list.
            if (_popupSkin.activeSelf && actionID == "PAUSE" + controllerID)
            {
                _Disable(_OnResumeGame);
                return;
            }
        }
        _listSelect.ReceiveGameAction(actionID, value, _controllerIDs);
    }

    private void _HandleFadeInFinished()
    {
        _listSelect.Update();
        _inputLayer.action += _HandleGameAction;
    }

    private void _HandleFadeOutFinished(Action action)
    {
        // Hiding happens after the fade, so the next Enable starts from a hidden skin at alpha 0.
        _popupSkin.SetActive(false);

        if (action != null)
        {
            action();
        }
    }

    private void _HandleMenuItemSelected(SelectModel selectModel, string controllerId)
    {
        // The ids are distinct, so at most one branch runs per selection.
        if(selectModel.id == RETRY)
        {
            _Disable(_OnRetryGame);
        }
        if(selectModel.id == RESUME)
        {
            _Disable(_OnResumeGame);
        }
        if(selectModel.id == QUIT)
        {
            _Disable(_OnQuitGame);
        }
    }
}
