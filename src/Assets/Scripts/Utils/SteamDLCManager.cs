/*
 * Maps game DLC names to Steam app ids, reports which mapped DLC the user owns, and opens the DLC
 * store page in the Steam overlay. Init, once Steam is initialized, registers an overlay callback;
 * every change in overlay activation then re-checks DLC through Singleton<DLCManager> and raises
 * returnFromStore. When the overlay is disabled, a message popup appears instead and is released
 * when it closes.
 */
using System;
using System.Collections.Generic;
using Steamworks;

public class SteamDLCManager : IDLCManager
{
    private MessagePopup _messagePopup;
    private Steamworks.Callback<GameOverlayActivated_t> _gameOverlayActivated;
    /// <summary>
    /// Name to Steam app id; several names may share one id, and CheckDLC then reports all of them.
    /// </summary>
    private Dictionary<string, uint> _dlcMapping = new Dictionary<string, uint>();
    public event Action returnFromStore;

    public void Init()
    {
        if (SteamManager.Initialized)
        {
            // When Steam is not initialized no callback is created, so closing the overlay neither
            // re-checks DLC nor raises returnFromStore.
            _gameOverlayActivated = Steamworks.Callback<GameOverlayActivated_t>.Create(_HandleGameOverlayActivated);
        }
    }

    #region IDLCManager implementation

    public void Cleanup()
    {
    }

    public void AddDLCMapping(string name, object id)
    {
        // Dictionary.Add throws on a name that is already mapped, and Convert.ToUInt32 throws for
        // negative or too large numbers.
        _dlcMapping.Add(name, Convert.ToUInt32(id));
    }

    public List<string> CheckDLC()
    {
        List<string> availableDLC = new List<string>();

        // The debug unlock returns only TEST_DLC and skips both Steam and the mapping.
        if (Settings.debug.unlockDLC)
        {
            availableDLC.Add(DLCName.TEST_DLC);
        }
        else
        {
            int count = SteamApps.GetDLCCount();

            for (int i = 0; i < count; i++)
            {
                AppId_t id;
                bool available = false;
                string name = null;
                int size = 1000;

                // A DLC counts only when its data is readable by index and the user is subscribed
                // to its app id; every mapping with that id is then added.
                if (SteamApps.BGetDLCDataByIndex(i, out id, out available, out name, size) && SteamApps.BIsSubscribedApp(id))
                {
                    foreach (KeyValuePair<string, uint> entry in _dlcMapping)
                    {
                        if (entry.Value == id.m_AppId)
                        {
                            availableDLC.Add(entry.Key);
                        }
                    }
                }
            }
        }

        return availableDLC;
    }

    public void OpenStore()
    {
        if (!ConnectionUtil.CheckConnectionAvailable())
        {
            return;
        }

        if (!SteamUtils.IsOverlayEnabled())
        {
            _messagePopup = new MessagePopup(LanguageManager.Gets("POPUP_ERROR_STEAM_OVERLAY_AVAILABLE_TITLE"), LanguageManager.Gets("POPUP_ERROR_STEAM_OVERLAY_AVAILABLE_MESSAGE"), false);
            _messagePopup.close += _HandleMessagePopupClosed;
            _messagePopup.Open();
        }
        else
        {
            SteamFriends.ActivateGameOverlayToWebPage("http://store.steampowered.com/dlc/437920/");
        }
    }

    #endregion

    #region private functions

    private void _OnReturnFromStore()
    {
        if (returnFromStore != null)
        {
            returnFromStore();
        }
    }

    private void _CleanupMessagePopup()
    {
        if (_messagePopup != null)
        {
            _messagePopup.close -= _HandleMessagePopupClosed;
            _messagePopup.Cleanup();
            _messagePopup = null;
        }
    }

    #endregion

    #region callbacks

    private void _HandleMessagePopupClosed(BasePopup obj)
    {
        _CleanupMessagePopup();
    }

    private void _HandleGameOverlayActivated(GameOverlayActivated_t param)
    {
        Singleton<DLCManager>.instance.CheckDLC();

        _OnReturnFromStore();
    }

    #endregion
}
