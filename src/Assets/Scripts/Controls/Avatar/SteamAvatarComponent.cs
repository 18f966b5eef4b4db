/*
 * Shows a Steam user's avatar in the skin's Container image, keeping the container hidden until
 * the image is ready and then hiding the Spinner. LoadAvatar takes a CSteamID, registers a
 * persona-state callback and asks Steam for the user's information. If Steam needs no request the
 * avatar is shown at once; otherwise it is shown when a callback for the same user arrives.
 * Cleanup unregisters the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SteamAvatarComponent : AvatarComponent {
	private Sprite _avatarSprite;
    private Callback<PersonaStateChange_t> _receivedUserInfo;
    private CSteamID _steamId;

    private GameObject _spinner;
    private GameObject _container;
	
	public SteamAvatarComponent(GameObject skin) : base(skin) {
        // Spinner is optional; Container must exist since it is deactivated right away.
        _spinner = WBTools.FindChildByName(_skin, "Spinner");
        _container = WBTools.FindChildByName(_skin, "Container");

        _container.SetActive(false);
	}

    public override void Cleanup() {
        _CleanupListeners();
    }

    private void _CleanupListeners() {
        if (_receivedUserInfo != null) {
            _receivedUserInfo.Unregister();
            _receivedUserInfo = null;
        }
    }
	
	public override void LoadAvatar(object data) {
		// Data of any other type is ignored.
		if (data is CSteamID) {
            _steamId = (CSteamID)data;
            
            _PlaceAvatar();
        }
	}

    private void _PlaceAvatar() {
        _receivedUserInfo = Callback<PersonaStateChange_t>.Create(_HandleReceivedUserInfo);

        // RequestUserInformation returns false when the information is already available, so the
        // avatar can be built without waiting for the callback.
        if (!SteamFriends.RequestUserInformation(_steamId, false)) {
            _ShowAvatar();
        }
    }

    private void _ShowAvatar() {
        _container.SetActive(true);

        Image img = _container.GetComponent<Image>();
        img.sprite = LoadSteamAvatarUtil.LoadAvatar(_steamId);
        
        if (_spinner != null) {
            _spinner.SetActive(false);
        }
    }

    private void _HandleReceivedUserInfo(PersonaStateChange_t param) {
        // Persona changes for other users are ignored; the callback is dropped after the first
        // match so the avatar loads once.
        if (param.m_ulSteamID == _steamId.m_SteamID) {
            _CleanupListeners();

            _ShowAvatar();
        }
    }
}
