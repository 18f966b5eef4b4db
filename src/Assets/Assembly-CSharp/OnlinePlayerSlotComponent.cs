#define IGNORE_CASE

#if UNITY_EDITOR
#define RELEASE
#endif

using UnityEngine;
using System;
using Steamworks;

public class OnlinePlayerSlotComponent : ICleanup, IUpdatable
{
    #region variables
    
    // PRIVATE

    const float _TIME_BETWEEN_POKES = 0.25f;

    NetPlayer _player;

    GameObject _nameLabelObject;
    GameObject _readyLabelObject;
    GameObject _searchingObject;
    GameObject _playerWaitingObject;
    GameObject _playerReadyObject;
    GameObject _spinner;
    GameObject _playerObject;
    GameObject _playerContainer;
    GameObject _characterPanel;

    TMPro.TextMeshProUGUI _nameLabel;
    TMPro.TextMeshProUGUI _levelLabel;
    TMPro.TextMeshProUGUI _readyLabel;
    TMPro.TextMeshProUGUI _searchingLabel;

    Animator _wizardAnimator;

    bool _connected;
    bool _locked;
    float _lastPokeTime;
    GameSetupData.InviteMode _inviteMode;

    AvatarComponent _avatarComponent;

    #endregion variables

    #region constructor

    public OnlinePlayerSlotComponent(GameObject playerSlotSkin, GameSetupData.InviteMode inviteMode)
    {
        // Get UI elements from the skin
        _searchingObject = WBTools.FindChildByName(playerSlotSkin, "Searching");
        _searchingLabel = WBTools.FindChildByName(_searchingObject, "Label").GetComponent<TMPro.TextMeshProUGUI>();
        _spinner = WBTools.FindChildByName(_searchingObject, "Spinner");
        _characterPanel = WBTools.FindChildByName(playerSlotSkin, "CharacterPanel");
        _playerContainer = WBTools.FindChildByName(_characterPanel, "ItemContainer");
		_readyLabelObject = WBTools.FindChildByName(playerSlotSkin, "ReadyLabel");
		_readyLabel = WBTools.FindChildByName(_readyLabelObject, "Label").GetComponent<TMPro.TextMeshProUGUI>();
		_nameLabelObject = WBTools.FindChildByName(playerSlotSkin, "NameLabel");
		_nameLabel = WBTools.FindChildByName(_nameLabelObject, "Label").GetComponent<TMPro.TextMeshProUGUI>();
		_levelLabel = WBTools.FindChildByName(_nameLabelObject, "Level").GetComponent<TMPro.TextMeshProUGUI>();
        _avatarComponent = AvatarComponentFactory.CreateAvatar(WBTools.FindChildByName(_nameLabelObject, "Avatar"));

        _nameLabelObject.SetActive(false);
        _readyLabelObject.SetActive(false);

        _inviteMode = inviteMode;

        _UpdateView();
    }

    #endregion constructor

    #region events

    public event Action back;

    #endregion

    #region public_accessors

    public NetPlayer player
    {
        get { return _player; }
        set { _SetPlayer(value); }
    }

    public bool allowReady
    {
        private get;
        set;
    }

    public bool locked
    {
        set { _SetLocked(value); }
    }

    #endregion public_accessors

    #region public_methods

    public void Cleanup()
    {
        if (_avatarComponent != null)
        {
            _avatarComponent.Cleanup();
        }
        _RemoveEventListeners();
    }

    public void SetConnected(bool connected)
    {
        _connected = connected;
        _UpdateView();
    }

    #endregion public_methods
    
    #region IUpdatable

    public void Update()
    {
    }

    #endregion IUpdatable

    #region private_methods

    public void HandleAction(string actionId, float value)
    {
       if (_player != null)
		{
			if (actionId == "CONTINUE" + _player.id && value > 0)
			{
				if (allowReady && !_player.ready)
				{
					_player.ready = true;
				}
				else if (_player.ready)
				{
					_PokeUser();
				}
			}
			else if (actionId == "BACK" + _player.id && value > 0 && !_locked)
			{
				_OnBack();
			}
		}
    }

    void _PokeUser()
    {
        if (Time.time > _lastPokeTime + _TIME_BETWEEN_POKES)
        {
            if (_wizardAnimator != null)
            {
                string[] animations = new string[] { "Poke01", "Poke02"};
                _wizardAnimator.SetTrigger(animations[UnityEngine.Random.Range(0, animations.Length)]);

                _PlaySelectAudio();
            }
            _lastPokeTime = Time.time;
        }
    }

    void _PlaySelectAudio()
    {
        SpeechAudioStruct speechStruct = Singleton<SpeechAudioManager>.instance.GetRandomSpeechAudio("CHEER", _player.wizardId);
        new LocalAudioEffect(speechStruct.resource, speechStruct.volume, 0, speechStruct.pitch, false, false, true).Start();
    }

    void _UpdateView()
    {
        // Character
        if (_player != null && _player.wizardId != -1)
        {
            if (_playerObject != null)
            {
                GameObject.Destroy(_playerObject);
            }

            _playerObject = Singleton<ResourceManager>.instance.InstantiateByName("CHARACTER_SELECT_ITEM_" + _player.wizardId, new Vector3(0, 0), _playerContainer);
            _playerWaitingObject = WBTools.FindChildByName(_playerObject, "PlayerWaiting");
            _playerReadyObject = WBTools.FindChildByName(_playerObject, "PlayerReady");
            _wizardAnimator = WBTools.FindChildByName(_playerReadyObject, "Wizard").GetComponent<Animator>();

            _characterPanel.SetActive(true);
        }
        
        if (_player != null)
        {
            _searchingObject.SetActive(false);

            if (_player.ready || _locked)
            {
                _readyLabel.text = LanguageManager.Gets("LOBBY_READY");

                if (_playerObject != null)
                {
                    _playerReadyObject.SetActive(true);
                    _playerWaitingObject.SetActive(false);
                }

                if (_wizardAnimator != null)
                {
                    _wizardAnimator.Play("MoveIn");
                }
            }
            else
            {
                _readyLabel.text = string.Empty;

                if (_playerObject != null)
                {
                    _playerReadyObject.SetActive(false);
                    _playerWaitingObject.SetActive(true);
                }
            }
        }
        else
        {
            _searchingObject.SetActive(true);
            _spinner.SetActive(true);
            _characterPanel.SetActive(false);

            if (_locked)
            {
                _searchingLabel.text = LanguageManager.Gets("LOBBY_GAME_CLOSED");
                _spinner.SetActive(false);
            }
            else if (_connected)
            {
                if (_inviteMode == GameSetupData.InviteMode.NONE)
                {
                    _searchingLabel.text = LanguageManager.Gets("LOBBY_WAITING_FOR_PLAYERS");
                }
                else
                {
                    _searchingLabel.text = LanguageManager.Gets("LOBBY_WAITING_FOR_FRIENDS");
                }
            }
            else
            {
                switch (_inviteMode)
                {
                    case GameSetupData.InviteMode.NONE:
                        _searchingLabel.text = LanguageManager.Gets("LOBBY_LOOKING_FOR_GAMES");
                        break;

                    case GameSetupData.InviteMode.INVITEE:
                        _searchingLabel.text = LanguageManager.Gets("LOBBY_JOINING_GAME");
                        break;

                    case GameSetupData.InviteMode.INVITER:
                        _searchingLabel.text = LanguageManager.Gets("LOBBY_CREATING_GAME");
                        break;
                }
            }

            if (_playerObject != null)
            {
                _playerReadyObject.SetActive(false);
                _playerWaitingObject.SetActive(false);
            }
        }

        if (_readyLabelObject != null)
        {
            _readyLabelObject.SetActive(_player != null);
        }
        
        // Name

        if (_nameLabelObject != null)
        {
            _nameLabel.text = _player != null && !string.IsNullOrEmpty(_player.username) ? _player.username + (Settings.debug.showEloScore ? " (" + _player.eloScore + ")" : string.Empty) : "...";
			_levelLabel.text = _player != null ? Singleton<PlayerLevelManager>.instance.GetLevelName(_player.level) : "...";
            _nameLabelObject.SetActive(_player != null);
        }
    }

    void _RemoveEventListeners()
    {
        if (_player != null)
        {
            _player.statusChange -= new Action(_HandlePlayerStatusChanged);
            _player.usernameChange -= new Action(_HandlePlayerUsernameChanged);
            _player.levelChanged -= new Action(_HandlePlayerLevelChanged);
            _player.wizardIdChange -= new Action(_HandlePlayerWizardIdChanged);
            _player.steamIdChanged -= new Action(_HandleSteamIdChanged);
        }
    }

    void _OnBack()
    {
        if (back != null)
        {
            back();
        }
    }

    void _HandlePlayerStatusChanged()
    {
        if (_player != null && _player.ready)
        {
            _PlaySelectAudio();
        }

        _UpdateView();
    }

    void _HandlePlayerUsernameChanged()
    {
        _UpdateView();
    }

	void _HandlePlayerLevelChanged()
	{
		_UpdateView();
	}

    void _HandlePlayerWizardIdChanged()
    {
        _UpdateView();
    }

    void _HandleSteamIdChanged()
    {
        _UpdateSteamAvatar();
    }

    void _UpdateSteamAvatar()
    {
        if (_avatarComponent != null)
        {
            _avatarComponent.LoadAvatar(new CSteamID(_player.steamId));
        }
    }

    void _SetPlayer(NetPlayer player)
    {
        if (player != _player)
        {
            if (_player != null)
            {
                _RemoveEventListeners();
            }

            _player = player;

            if (_player != null)
            {
                _player.statusChange += new Action(_HandlePlayerStatusChanged);
                _player.usernameChange += new Action(_HandlePlayerUsernameChanged);
                _player.levelChanged += new Action(_HandlePlayerLevelChanged);
                _player.wizardIdChange += new Action(_HandlePlayerWizardIdChanged);

                CSteamID steamID = new CSteamID(_player.steamId);
                if (steamID != CSteamID.Nil)
                {
                    _UpdateSteamAvatar();
                }
                else
                {
                    _player.steamIdChanged += new Action(_HandleSteamIdChanged);
                }
            }

            _UpdateView();
        }
    }

    void _SetLocked(bool value)
    {
        _locked = value;
        _UpdateView();
    }

    #endregion private_methods
}
