/*
 * Runs the online lobby screen. It either reuses an existing network connection or starts one by
 * matchmaking, joining an invited session or creating a private match, depending on the invite
 * mode. Once connected, the host broadcasts the chosen game mode and the seconds left on the
 * auto-start countdown through two message helpers, and finally sends a "GAME" state message that
 * every peer answers by leaving to that state. _HandleStatusChange runs on lobby component events
 * and from the update loop; it recounts players and sets the countdown, the ready permission and
 * the lock, and the lock is mirrored into NetManager.openToNewPlayers. Enable subscribes to
 * NetManager events and Disable unsubscribes them, then tears down timers, popups, tweens and
 * message helpers.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

/// <summary>
///		Authorative state controller for connecting players together and synchronizing lobby UI.
///		Join has authority until all wizards have joined or forced to wait.
///		Allows clients to ready up or navigate back when waiting.
///		When all wizards ready or force waiting, host transitions to the game state.
///		Host also chooses the game mode.
/// </summary>
public class OnlineLobbyStateController : AbstractMenuStateController
{
	/// <summary>
	/// Countdown for a non-invite lobby with two or three players. It is applied in Min mode, so it
	/// never lengthens a countdown that is already shorter.
	/// </summary>
	private const float _AUTO_START_TIME = 60f; // start game this long after players ready
	/// <summary>
	/// Applied in Min mode when the lobby reaches four players, and in Max mode when a player joins
	/// or the ready state flips. In Max mode it acts as a floor, so a nearly finished countdown is
	/// pushed back to this value.
	/// </summary>
	private const float _MIN_START_TIME = 10f; // remove players late to fill lobby if 4 wizares and game can start
	/// <summary>
	/// Countdown used once everyone is ready. When any countdown drops to this value, _HandleUpdate
	/// locks the lobby.
	/// </summary>
	private const float _READY_START_TIME = 3f; // start game this time after all have readyed (automatically or manually)
	/// <summary>
	/// Bounds for the random length of the time-out timer, which is only created by a peer that
	/// created a non-inviter match.
	/// </summary>
	private const float _TIME_OUT_TIME_MIN = 60f; // 1 mins
	private const float _TIME_OUT_TIME_MAX = 120f; // 2 mins
	private const int _TOP_TEXT_OFFSET = 5;
	private const int _MIN_PLAYERS = 2;
	private const int _MAX_PLAYERS = 4;
	/// <summary>
	/// Used only before the transition in has started: a status re-check is forced after this long
	/// without a status change.
	/// </summary>
	private const float _PLAYER_STATUS_CHECK_RETRY_TIME = 2f; // retry match if players not ready after this length of time
	/// <summary>
	/// Measured from the first status check; after this long without transition in, the lobby
	/// disconnects and searches again.
	/// </summary>
	private const float _PLAYER_STATUS_CHECK_TIMEOUT_TIME = 10f; // abort match search if players not ready after this length of time

	/// <summary>
	/// Carries the game mode id from the host to all peers. It exists only between _HandleConnected
	/// and _CleanupConnectedEventHandlers.
	/// </summary>
	private QueuedNetworkMessageHelper<StringMessage> _gameModeMessageHelper;
	/// <summary>
	/// Carries the host's countdown seconds left; a negative value tells clients to drop their
	/// countdown.
	/// </summary>
	private NetworkMessageHelper<FloatMessage> _timeMessageHelper;

	private OnlineLobbyComponent _onlineLobbyComponent;

	private GameObject _gameModeView;
	/// <summary>
	/// Hidden start position computed on load; every mode change resets the indicator here and
	/// tweens it up.
	/// </summary>
	private Vector2 _gameModeViewRectStartPos;
	private GameModeModel _localChosenGameMode;
	private Tweener _gameModeViewTween;
	/// <summary>
	/// Mode whose ambient tracks are playing, so _PlayAmbient does not restart the same tracks.
	/// </summary>
	private GameModeModel _playingAmbientGameMode;

	/// <summary>
	/// Set while a search, join or create is in progress; _HandleAction only lets back through
	/// while this is true.
	/// </summary>
	private bool _connecting;
	/// <summary>
	/// Marks that this peer created the match, which _HandleConnected uses to decide on the
	/// time-out timer.
	/// </summary>
	private bool _creating;
	private bool _connected;
	/// <summary>
	/// Read by _HandleDisconnected so an invitee whose join failed does not also get the host-left
	/// popup.
	/// </summary>
	private bool _joinFailed;
	/// <summary>
	/// Incremented on every _FindMatch call and reported as the join try count when a room is full.
	/// </summary>
	private int _sessionJoinCount;

	#region Timers

	/// <summary>
	/// Exists only while a countdown runs. On the host its completion sends "GAME"; on clients it
	/// mirrors the time the host sent.
	/// </summary>
	private Timer _autoStartTimer;
	/// <summary>
	/// Only advanced while fewer than two players are present, so it measures time spent alone.
	/// </summary>
	private Timer _timeOutTimer;

	private GameObject _timerLabelObject;
	private GameObject _timerOn;
	private GameObject _timerOff;

	private TextMeshProUGUI _timerOnLabel;
	private TextMeshProUGUI _timerOffLabel;

	#endregion

	#region allow ready and locking

	/// <summary>
	/// Values from the last status check, compared to detect a new player or a change in overall
	/// readiness.
	/// </summary>
	private int _prevPlayerCount;
	private bool _prevAllReady;
	/// <summary>
	/// Starts true so the first assignment of false on load passes the change check and really
	/// updates the menu and component.
	/// </summary>
	private bool __allowReady = true;
	private bool __locked;
	public OnlineLobbyStateController(string prevStateIn) : base(prevStateIn) {
		_sceneName = "OnlineLobby";
		_autoTransitionIn = false;
	}

	/// <summary>
	/// Write-only; _SetAllowReady acts only when the value changes.
	/// </summary>
	private bool _allowReady {
		set { _SetAllowReady(value); }
	}
	private bool _locked {
		get { return __locked; }
		set { _SetLocked(value); }
	}

	/// <summary>
	/// Recomputed over all players on every read.
	/// </summary>
	private bool _allWaitingOrReady {
		get { return _GetAllWaitingOrReady(); }
	}

	#endregion

	private ConfirmPopup _confirmPopup;
	private MessagePopup _errorPopup;

	protected override void _OnStateLoaded() {
		base._OnStateLoaded();

		// language label
		UILanguageLabel topText = GameObject.Find("Header/Text").GetComponent<UILanguageLabel>();
		if(_gameSetup.inviteMode == GameSetupData.InviteMode.INVITER){
			topText.languageID = "LOBBY_HEADER_INVITE_FRIENDS";
		}

		// online lobby component handles wizard selection
		_onlineLobbyComponent = new OnlineLobbyComponent(_gameSetup.inputs, _gameSetup.selectedWizardIds, _gameSetup.inviteMode);
		_onlineLobbyComponent.statusChange += _HandleStatusChange;
		_onlineLobbyComponent.back += _HandleBack;

		// game mode view
		_gameModeView = GameObject.Find("GameIndicator");
		RectTransform _gameModeViewRectTransform = _gameModeView.GetComponent<RectTransform>();
		// The indicator is pushed down by its height plus the border plus 5, and _SwitchBackground
		// later tweens it up by height plus border only. For example, a layout y of 0, a height of
		// 80 and a border B give a start of -(85 + B) and a resting position of -5.
		_gameModeViewRectStartPos = _gameModeViewRectTransform.anchoredPosition - new Vector2(0, _gameModeViewRectTransform.sizeDelta.y + GamePositionHelper.INVISIBLE_HEIGHT_BORDER + _TOP_TEXT_OFFSET);
		_gameModeViewRectTransform.anchoredPosition = _gameModeViewRectStartPos;

		// time labels
		_timerLabelObject = GameObject.Find("UI Root/Container/TimerLabel");
		_timerOn = _timerLabelObject.FindChildByName("On");
		_timerOff = _timerLabelObject.FindChildByName("Off");
		_timerOnLabel = _timerOn.FindChildByName("Label").GetComponent<TextMeshProUGUI>();
		_timerOffLabel = _timerOff.FindChildByName("Label").GetComponent<TextMeshProUGUI>();
		_timerLabelObject.SetActive(false);
		// Blinking is enabled only by _SetTime or by the all-ready branch of _HandleStatusChange.
		_blinkTimer = false;

		// reset initial status
		_connected = false;
		// Setting the backing field to true first makes the next setter call a real change to
		// false.
		__allowReady = true;
		_allowReady = false;

		_UpdateBackPrompt();
		_UpdateInvitePrompt();

		// set menu backgrounds and ambient
		if(_localChosenGameMode != null) {
			_SwitchBackground(_localChosenGameMode.menuBackgroundFactory);
			_PlayAmbient(_localChosenGameMode);
		} else {
			_SwitchBackground();
			_PlayAmbient();
		}

		// get player elo
		_eloScore = Mathf.RoundToInt(LeaderBoardManager.instance.GetLeaderboard(1).score);
		UserManager.instance.currentUser.gameStats.eloScore.value = _eloScore;

		_repeatSession = false;

		// start connecting process
		if(NetManager.instance.connected) {

			// already connected
			bool abort = false;
			switch(_gameSetup.inviteMode) {
				case GameSetupData.InviteMode.NONE:
					// A quick-match lobby with a matchmaker error, a player who is alone, or a
					// migrated host is dropped and a fresh search begins. A short-circuit means
					// ConsumeMatchmakerError is called only as the first test.
					if(NetManager.instance.ConsumeMatchmakerError() || NetPlayer.players.Count == 1 || NetManager.instance.migrated) {
						_Disconnect();
						_FindMatch(true, true);
						abort = true;
					}
					break;
				case GameSetupData.InviteMode.INVITER:
					// An inviter cannot recover a broken or migrated session, so it leaves to the
					// main menu.
					if (NetManager.instance.ConsumeMatchmakerError() || NetManager.instance.migrated) {
						new MessagePopup(LanguageManager.Gets("POPUP_NETWORK_ERROR_TITLE"), LanguageManager.Gets("POPUP_NETWORK_ERROR_MESSAGE")).Open();
						_Disconnect();
						_LeaveState("MAIN_MENU");
						return;
					}
					break;
				case GameSetupData.InviteMode.INVITEE:
					if(NetManager.instance.ConsumeMatchmakerError()) {
						new MessagePopup(LanguageManager.Gets("POPUP_NETWORK_ERROR_TITLE"), LanguageManager.Gets("POPUP_NETWORK_ERROR_MESSAGE")).Open();
						_Disconnect();
						_LeaveState("MAIN_MENU");
						return;
					}

					// must be invited
					if (NetManager.instance.migrated) {
						new MessagePopup(LanguageManager.Gets("POPUP_INVITE_HOST_LEFT_TITLE"), LanguageManager.Gets("POPUP_INVITE_HOST_LEFT_MESSAGE")).Open();
						_Disconnect();
						_LeaveState("MAIN_MENU");
						return;
					}

					break;
			}

			if(!abort) {
				// Marks the reused session so _HandleConnected does not send invitations again.
				_repeatSession = true;

				// create random mode if invite one
				if(NetworkServer.active && _gameSetup.inviteMode == GameSetupData.InviteMode.INVITER) {
					_SelectRandomMode();
					if(NetPlayer.players.Count == 1) {
						NetManager.instance.Invite();
					}
				}

				// Runs the normal connect setup directly because no connect event will arrive for
				// the existing connection.
				_HandleConnected();

				// Local players are marked Waiting so _allWaitingOrReady can become true and the
				// transition in can start.
				foreach(NetPlayer player in NetPlayer.GetLocalPlayers()) {
					player.status = NetPlayer.ReadyStatus.Waiting;
				}
			}
		} else {
			// With no connection, quick match searches, an invitee joins its invitation, and an
			// inviter creates a private match.
			switch(_gameSetup.inviteMode) {
				case GameSetupData.InviteMode.NONE:
					_FindMatch(true, true);
					break;

				case GameSetupData.InviteMode.INVITEE:
					_connecting = true;
					NetManager.instance.JoinInvitedSession();
					break;

				case GameSetupData.InviteMode.INVITER:
					_connecting = true;
					_CreateMatch(true);
					break;
			}
		}

		// The first evaluation also records _firstStatusChangedCheck, which starts the timeout
		// measured in _HandleUpdate.
		_HandleStatusChange();
	}

	public override void Enable(string prevStateName, object data = null) {

		// set state defaults
		base.Enable(prevStateName, data);

		// set input to person who selected game
		if (_gameSetup.inputs != null && _gameSetup.inputs.Length > 0) {
			// The first input, the player who chose the game, drives this state's menu.
			_controller = _gameSetup.inputs[0];
		}

		// save last selected mode
		_localChosenGameMode = _gameSetup.gameMode;
		// Coming from mode select clears the setup mode, so the host rolls a random one in
		// _HandleConnected or _SelectRandomMode. The player's pick is kept only in
		// _localChosenGameMode for visuals.
		if (prevStateName == "GAME_MODE_SELECT") {
			_gameSetup.gameMode = null;
		}

		_transitionInFinished = false;
		// -1 marks that no status check has run yet for this visit.
		_firstStatusChangedCheck = -1f;

		// network manager active listener
		NetManager.instance.connect += _HandleConnected;
		NetManager.instance.disconnect += _HandleDisconnected;
		NetManager.instance.error += _HandleError;
		NetManager.instance.matchmakerDisconnect += _HandleDisconnected;
		NetManager.instance.matchmakerError += _HandleError;
		NetManager.instance.joinFail += _HandleJoinFailed;
	}

	public override void Disable(string nextStateName) {

		// clean defaults
		base.Disable(nextStateName);

		// NetManager may already be gone during shutdown, so handlers are removed only if it
		// exists.
		if (NetManager.exists) {
			NetManager.instance.connect -= _HandleConnected;
			NetManager.instance.error -= _HandleError;
			NetManager.instance.disconnect -= _HandleDisconnected;
			NetManager.instance.matchmakerDisconnect -= _HandleDisconnected;
			NetManager.instance.matchmakerError -= _HandleError;
			NetManager.instance.joinFail -= _HandleJoinFailed;
		}

		_CleanupConnectedEventHandlers();

		if(_onlineLobbyComponent != null) {
			_onlineLobbyComponent.statusChange -= _HandleStatusChange;
			_onlineLobbyComponent.back -= _HandleBack;
			_onlineLobbyComponent.Cleanup();
			_onlineLobbyComponent = null;
		}

		// set back to previously played
		if(_playingAmbientGameMode != null) {
			_playingAmbientGameMode = null;
		}

		// Forced cleanup sends no network message, so clients are not told to stop during
		// teardown.
		_CleanupAutoStartTimer(true);
		_CleanupTimeOutTimer();
		_CleanupConfirmPopup();
		_CleanupErrorPopup();
		_CleanupGameModeViewTween();
		_CleanupFindMatchCommand();

		// clean up player statuses
		foreach(NetPlayer player in NetPlayer.players) {
			player.status = NetPlayer.ReadyStatus.None;
		}
	}

	/// <summary>
	/// Shared by Disable and _Disconnect; it removes the state-message handlers and disposes both
	/// helpers created in _HandleConnected.
	/// </summary>
	private void _CleanupConnectedEventHandlers() {
		if (NetManager.exists && NetManager.instance.stateMessageHelper != null) {
			NetManager.instance.stateMessageHelper.serverReceiveMessage -= _HandleServerReceivedStateMessage;
			NetManager.instance.stateMessageHelper.receiveMessage -= _HandleReceivedStateMessage;
		}

		if(_gameModeMessageHelper != null) {
			_gameModeMessageHelper.receiveMessage -= _HandleReceivedGameModeMessage;
			_gameModeMessageHelper.Cleanup();
			_gameModeMessageHelper = null;
		} 

		if(_timeMessageHelper != null) {
			_timeMessageHelper.receiveMessage -= _HandleReceivedTimeMessage;
			_timeMessageHelper.Cleanup();
			_timeMessageHelper = null;
		}
	}

	private void _CleanupTimeOutTimer() {
		if(_timeOutTimer != null) {
			_timeOutTimer.complete -= _HandleTimeOutTimerComplete;
			_timeOutTimer = null;
		}
	}

	/// <summary>
	/// Clients only clear when forced, because the host owns the countdown. An unforced clear on
	/// the host also broadcasts -1 so clients drop their copy.
	/// </summary>
	private void _CleanupAutoStartTimer(bool forced) {
		if(NetworkServer.active || forced) {
			if(_autoStartTimer != null) {
				_autoStartTimer.complete -= _HandleAutoStartTimerComplete;
				_autoStartTimer = null;
			}

			_readyStartTimeReached = false;

			if (!forced) {
				_SendAutoStartTimeCleanup();
			}
		}
	}

	/// <summary>
	/// Unhooks every listener and disposes the popup; the field itself is left as it is.
	/// </summary>
	private void _CleanupConfirmPopup() {
		if(_confirmPopup != null) {
			_RemoveConfirmPopupListeners();
			_confirmPopup.close -= _HandleConfirmPopupClosed;
			_confirmPopup.Cleanup();
		}
	}

	private void _RemoveConfirmPopupListeners() {
		if (_confirmPopup != null) {
			_confirmPopup.cancel -= _HandleBackCanceled;
			_confirmPopup.confirm -= _HandleBackConfirmed;
		}
	}

	private void _CleanupErrorPopup() {
		if (_errorPopup != null) {
			_errorPopup.close -= _HandlePopupClosed;
			_errorPopup.Cleanup();
			_errorPopup = null;
		}
	}

	private void _CleanupGameModeViewTween() {
		// A finished or killed tween is inactive, so only a running slide is stopped.
		if(_gameModeViewTween != null && _gameModeViewTween.IsActive()) {
			_gameModeViewTween.Kill();
			_gameModeViewTween = null;
		}
	}

	private void _CleanupFindMatchCommand() {
		if(_findMatchCommand != null) {
			_findMatchCommand.Cleanup();
			_findMatchCommand = null;
		}
	}

	/// <summary>
	/// Item ids are matched in _HandleAction with the input suffix appended, for example "INVITE"
	/// plus the input name.
	/// </summary>
	protected override void _CreateNavigationMenu() {
		// add back
		_navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_RED", "NAVIGATION_BACK", _BACK), "RIGHT");

		// > add continue
		_navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_YELLOW", "NAVIGATION_CONTINUE_LOBBY", _CONTINUE), "RIGHT");

		// > add invite
		_navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_YELLOW", "NAVIGATION_INVITE_FRIEND", "INVITE"), "RIGHT");
	}

	/// <summary>
	/// A factory passed in wins; otherwise the setup mode's menu backgrounds are used. The
	/// indicator is refreshed only when the setup mode has a parent world.
	/// </summary>
	private void _SwitchBackground(BackgroundsFactory forcedBackgrounds = null) {
		// switch menu backgrounds
		if(forcedBackgrounds != null) {
			_backgroundController.SetBackgroundsFactory(forcedBackgrounds);
		} else if(_gameSetup.gameMode != null && _gameSetup.gameMode.menuBackgroundFactory != null) {
			_backgroundController.SetBackgroundsFactory(_gameSetup.gameMode.menuBackgroundFactory);
		}

		// set game mode view
		if(_gameSetup.gameMode != null && _gameSetup.gameMode.parentWorld != null) {
			TextMeshProUGUI modeTextField = _gameModeView.FindChildByName("ModeTitle/Label").GetComponent<TextMeshProUGUI>();
			TextMeshProUGUI difficultyTextField = _gameModeView.FindChildByName("DifficultyTitle/Label").GetComponent<TextMeshProUGUI>();
			GameObject iconContainer = _gameModeView.FindChildByName("IconContainer");

			// Labels are language keys built from the world type and the mode type.
			modeTextField.text = LanguageManager.Gets("MODE_" + _gameSetup.gameMode.parentWorld.type);
			difficultyTextField.text = LanguageManager.Gets("DIFFICULTY_" + _gameSetup.gameMode.type);

			// Old icons are destroyed before the new difficulty image is instantiated, so only one
			// is shown.
			foreach(Transform child in iconContainer.transform) {
				GameObject.Destroy(child.gameObject);
			}

			ResourceManager.instance.InstantiateByName("EXPLANATION_DIFFICULTY_IMAGE_" + _gameSetup.gameMode.type, Vector3.zero, iconContainer);

			RectTransform viewRectTransform = _gameModeView.GetComponent<RectTransform>();
			// The indicator snaps back to the hidden position and any running slide is killed
			// before the new 0.3 second slide up starts.
			viewRectTransform.anchoredPosition = _gameModeViewRectStartPos;

			_CleanupGameModeViewTween();

			Vector2 endPos = viewRectTransform.anchoredPosition + new Vector2(0, viewRectTransform.sizeDelta.y + GamePositionHelper.INVISIBLE_HEIGHT_BORDER);
			_gameModeViewTween = viewRectTransform.DOAnchorPos(endPos, 0.3f);
		}
	}
	/// <summary>
	/// Falls back to the setup mode. If neither exists, nothing changes. Otherwise AMBIENT music is
	/// stopped and each of the mode's ambient tracks is started, but only when the mode differs
	/// from the one already playing.
	/// </summary>
	private void _PlayAmbient(GameModeModel gameMode = null) {
		if(gameMode != null || _gameSetup.gameMode != null) {
			if(gameMode == null) {
				gameMode = _gameSetup.gameMode;
			}

			if(_playingAmbientGameMode != gameMode) {
				_playingAmbientGameMode = gameMode;
				new MusicStopByTypeEffect("AMBIENT", true).Start();
				foreach(string ambientAudioId in gameMode.gameModeFactory.ambientAudio) {
					new MusicPlayEffect(ambientAudioId, "AMBIENT", 1f, true).Start();
				}
			}
		}
	}

	private void _SelectRandomMode() {
		// The integer Random.Range excludes its upper bound, so three modes give an index of 0, 1
		// or 2.
		_gameSetup.gameMode = _gameSetup.gameModes[UnityEngine.Random.Range(0, _gameSetup.gameModes.Count)]; // random start mode
		_SwitchBackground();
		_PlayAmbient();
	}

	private AbstractCommand _findMatchCommand;

	/// <summary>
	/// Does nothing while the error popup is open, so closing it leads to the main menu rather than
	/// to a new search. If no match is found, the command calls _HandleNoMatchFound, which creates
	/// a match.
	/// </summary>
	private void _FindMatch(bool regional, bool capEloScores = true) {
		if(_errorPopup != null)
			return;

		if(Settings.debug.skipEloSearch)
			capEloScores = false;

		_ResetMatchingGameStats();
		_connecting = true;

		_sessionJoinCount++;

		_CleanupFindMatchCommand();
		_findMatchCommand = new FindMatchCommand(regional, _gameSetup.inputs.Length, _gameSetup.selectedWorld, _gameSetup.selectedType, _eloScore, capEloScores, _HandleNoMatchFound);
		_findMatchCommand.Execute();
	}
	/// <summary>
	/// Public by default, for the no-match path; the inviter passes true. A random mode is rolled
	/// first, and the match is created with its world and type.
	/// </summary>
	private void _CreateMatch(bool privateMatch = false) {
		_CleanupFindMatchCommand();
		_ResetMatchingGameStats();

		_SelectRandomMode();

		string worldType = _gameSetup.gameMode.parentWorld.type;
		string type = _gameSetup.gameMode.type;
		_creating = true;

		// show user difficulty and quick match/online versus mode
		string gameModeTitle = LanguageManager.Gets("MODE_" + _gameSetup.selectedWorld) + " " + LanguageManager.Gets("DIFFICULTY_" + _gameSetup.selectedType);

		NetManager.instance.CreateMatch(_gameSetup.inputs.Length, gameModeTitle, worldType, type, _eloScore, privateMatch);
	}

	/// <summary>
	/// Uses the same guards as _HandleBack. Invitees, and inviters who invited specific ids, return
	/// to the main menu; everyone else returns to mode select with the current setup.
	/// </summary>
	protected override void _GoBack() {
		// block if allow new players false
		if (!NetManager.instance.openToNewPlayers)
			return;

		// block navigation if not all waiting or ready
		if (!_allWaitingOrReady)
			return;

		new LocalAudioEffect("SFX_MENU_CANCEL", 1f, 0f, 1f, false, false, true).Start();
		AudioManager.instance.StopMusic();

		NetManager.instance.CleanupObjects();
		NetManager.instance.Disconnect();

		if(_gameSetup.inviteMode == GameSetupData.InviteMode.INVITEE) {
			// just leave
			_LeaveState("MAIN_MENU");
		} else if(_gameSetup.inviteMode == GameSetupData.InviteMode.INVITER && _gameSetup.inviteIds != null) {
			// just leave
			_LeaveState("MAIN_MENU");
		} else {
			// leave back to select mode
			_LeaveState("GAME_MODE_SELECT", _gameSetup);
		}
	}

	/// <summary>
	/// -1 hides the label. Blinking is on for values 0 to 3. Text and sounds change only when the
	/// shown number changes, so each count sound plays once: at 3, 2 and 1 the fourth argument
	/// rises through 1, 7/6 and 4/3.
	/// </summary>
	private void _SetTime(int time = -1) {
		_timerLabelObject.SetActive(time != -1); // deactivate if no timer

		_blinkTimer = time >= 0 && time <= 3;

		if(_timerOnLabel.text != time.ToString()) {
			_timerOnLabel.text = time.ToString();
			_timerOffLabel.text = time.ToString();

			// count down sounds
			if(time == 3) {
				new AudioEffect("SFX_COUNT", 1f, 0f, 1f, false, false, true, true).Start();
			}
			if(time == 2) {
				new AudioEffect("SFX_COUNT", 1f, 0f, 7f / 6f, false, false, true, true).Start();
			}
			if(time == 1) {
				new AudioEffect("SFX_COUNT", 1f, 0f, 4f / 3f, false, false, true, true).Start();
			}
		}
	}

	/// <summary>
	/// Resets the connection flags, so callers that need the old values, such as
	/// _HandleDisconnected, must read them first. The countdown is cleared in forced mode, so no
	/// cleanup message is sent over the helpers being removed.
	/// </summary>
	private void _Disconnect() {
		_CleanupAutoStartTimer(true);
		_CleanupConnectedEventHandlers();
		_CleanupFindMatchCommand();

		if(_onlineLobbyComponent != null) {
			_onlineLobbyComponent.SetConnected(false);
		}
		
		_connected = false;
		_connecting = false;
		_joinFailed = false;

		NetManager.instance.CleanupObjects();
		NetManager.instance.Disconnect();
	}

	#region timer methods

	/// <summary>
	/// Forced mode always replaces the timer. Max replaces it when less time is left than
	/// requested. Min replaces it when more is left. For example, a 60 second timer with 45 left
	/// and Min 10 becomes 10, while Max 10 leaves it at 45. The time is then broadcast. Clients
	/// pass forced to mirror the host.
	/// </summary>
	private void _SetAutoStartTimer(float time, TimerMode mode, bool forced = false) {

		// server runs timer
		if(NetworkServer.active || forced) {
			// cleanup timer if forced or if additional timer is longer
			if(mode == TimerMode.Forced || (mode == TimerMode.Max && _autoStartTimer != null && _autoStartTimer.timeLeft < time) || (mode == TimerMode.Min && _autoStartTimer != null && _autoStartTimer.timeLeft > time)) {
				_CleanupAutoStartTimer(true);
			}

			// create timer if not started
			if(_autoStartTimer == null) {
				_autoStartTimer = new Timer(time);
				_autoStartTimer.complete += _HandleAutoStartTimerComplete;
				_readyStartTimeReached = false;
			}

			// send time
			_SendAutoStartTime();
		}
	}

	#endregion

	/// <summary>
	/// Locking also hides back and invite and closes the lobby to new players when all are waiting
	/// or ready.
	/// </summary>
	private void _AllPlayersReady() {
		_CleanupConfirmPopup(); // remove any popups if all players ready

		_allowReady = false;
		_locked = true;
	}

	private void _UnReadyPlayers() {
		foreach(NetPlayer player in NetPlayer.players) {
			player.ready = false;
		}
	}

	/// <summary>
	/// Only the host broadcasts, and only while a countdown exists.
	/// </summary>
	private void _SendAutoStartTime() {
		if(NetworkServer.active && _autoStartTimer != null) {
			_timeMessageHelper.Send(new FloatMessage(_autoStartTimer.timeLeft));
		}
	}

	private void _SendAutoStartTimeCleanup() {
		if(NetworkServer.active) {
			_timeMessageHelper.Send(new FloatMessage(-1));
		}
	}

	private void _ResetMatchingGameStats() {
		UserManager.instance.currentUser.gameStats.sessionCreated.value = false;
		UserManager.instance.currentUser.gameStats.sessionJoined.value = false;
		UserManager.instance.currentUser.gameStats.sessionTimedOut.value = false;
	}

	/// <summary>
	/// Back is shown only while the lobby is unlocked.
	/// </summary>
	private void _UpdateBackPrompt() {
		NavigationMenuItem item = _navigationMenu.GetItem(_BACK);
		if(item != null) {
			item.SetActive(!_locked);
		}
	}
	private void _UpdateInvitePrompt() {
		NavigationMenuItem item = _navigationMenu.GetItem("INVITE");
		if (item != null) {
			item.SetActive(_IsInviteAllowed());
		}
	}
	/// <summary>
	/// Invites are possible only for a connected, unlocked inviter.
	/// </summary>
	private bool _IsInviteAllowed() {
		return !_locked && _connected && _gameSetup.inviteMode == GameSetupData.InviteMode.INVITER;
	}

	protected override void _TransitionInFinished() {
		_transitionInFinished = true;

		base._TransitionInFinished();
	}

	#region event handlers

	/// <summary>
	/// Makes sure the lock at 3 seconds left is applied once per countdown; cleared whenever the
	/// countdown is cleared or recreated.
	/// </summary>
	private bool _readyStartTimeReached;
	private bool _transitionInFinished;
	private float _lastStatusChangedCheck;
	private float _firstStatusChangedCheck = -1f;
	private bool _repeatSession;
	private int _eloScore;

	/// <summary>
	/// Branches in priority order: all ready with at least two players forces a 3 second start;
	/// exactly four players caps the countdown at 10; two or three players set ready permission
	/// from local readiness; fewer than two stop the countdown and unready everyone.
	/// </summary>
	private void _HandleStatusChange() {
		if (!NetManager.exists || _onlineLobbyComponent == null)
			return;

		// keep lobby open to new players in sync with the lock state
		if (_allWaitingOrReady && _locked == NetManager.instance.openToNewPlayers) {
			NetManager.instance.openToNewPlayers = !_locked;
		}

		// check wizards
		int localPlayerCount = NetPlayer.players.Count;
		foreach(NetPlayer player in NetPlayer.players) {
			if(player.destroying)
				localPlayerCount--;
		}

		// check lobby conditions
		if(_onlineLobbyComponent.ready && localPlayerCount >= _MIN_PLAYERS) {
			// set timer, all players ready and at least 2 wizards
			_SetAutoStartTimer(_READY_START_TIME, TimerMode.Forced);
			_blinkTimer = true;

			_AllPlayersReady();
		} else if(localPlayerCount == _MAX_PLAYERS) {
			// fill lobby if 4 wizards
			_SetAutoStartTimer(_MIN_START_TIME, TimerMode.Min);

			// can still change ready status if recently automatically readyed
			if(_autoStartTimer != null && _autoStartTimer.timeLeft > _READY_START_TIME) {
				_allowReady = true;
				_locked = false;
			}
		} else if(localPlayerCount >= _MIN_PLAYERS) {
			// make sure privaye matches don't timeout
			if (_gameSetup.inviteMode == GameSetupData.InviteMode.NONE) {

				// start game 1 is there is at least 2 wizards after given time limit
				// all players readying resets this time
				_SetAutoStartTimer(_AUTO_START_TIME, TimerMode.Min);

				// check if either conditions:
				// people have joined (longer to fill match)
				// or all players readyed (prevent idle wizards)
				if(_prevPlayerCount < localPlayerCount || _prevAllReady != _onlineLobbyComponent.ready) {
					_SetAutoStartTimer(_MIN_START_TIME, TimerMode.Max);
				}
			} else {
				// Invite lobbies get no countdown; the unforced clear also tells clients to hide
				// theirs.
				_CleanupAutoStartTimer(false);
			}

			// Ready is offered only while at least one local player is not yet ready.
			bool allReady = true;
			foreach(NetPlayer player in NetPlayer.GetLocalPlayers()) {
				if(!player.ready) {
					allReady = false;
					break;
				}
			}
			_allowReady = !allReady;
			_locked = false;
		} else if(localPlayerCount < _MIN_PLAYERS) {
			// wait for wizards
			_CleanupAutoStartTimer(false);

			_allowReady = false;
			_locked = false;

			// Below two players every ready flag is cleared, so readiness must be given again.
			_UnReadyPlayers();
		}

		// send time when a new player joins
		if(_prevPlayerCount < localPlayerCount) {
			// Re-sending the time gives a newly joined client the running countdown.
			_SendAutoStartTime();
		}

		_prevPlayerCount = localPlayerCount;
		_prevAllReady = _onlineLobbyComponent.ready;

		// time since last status change (timeout if no updates received within time)
		_lastStatusChangedCheck = Time.time;
		// Only the first check of a visit is recorded, because Enable resets the value to -1.
		if (_firstStatusChangedCheck < 0) {
			_firstStatusChangedCheck = _lastStatusChangedCheck;
		}

		_UpdateBackPrompt();
	}

	/// <summary>
	/// The timer is cleared before "GAME" is sent, so it cannot fire twice. Every peer, including
	/// the host, leaves through _HandleReceivedStateMessage.
	/// </summary>
	private void _HandleAutoStartTimerComplete(Timer obj) {
		_CleanupAutoStartTimer(true);
		_CleanupConfirmPopup();

		// the host selects the game mode when sending go
		if(NetworkServer.active) {
			NetManager.instance.stateMessageHelper.Send(new StringMessage("GAME"));
		}
	}

	/// <summary>
	/// The player gave up waiting alone. The session is recorded as timed out with this mode's id,
	/// and a wider search starts, non-regional and without the elo cap.
	/// </summary>
	private void _HandleTimeOutTimerComplete(Timer obj) {
		_CleanupTimeOutTimer();
		_Disconnect();
		_ResetMatchingGameStats();
		UserManager.instance.currentUser.gameStats.levelId.value = _gameSetup.gameMode.id;
		UserManager.instance.currentUser.gameStats.sessionTimedOut.value = true;
		_FindMatch(false, false);
	}

	private bool _blinkTimer = false;

	protected override void _HandleUpdate() {
		base._HandleUpdate();

		if(_transitionOutStarted)
			return;

		if(!_transitionInStarted) {
			// start transition in once the lobby open state matches the lock state
			if (_allWaitingOrReady && _locked != NetManager.instance.openToNewPlayers) {

				_StartTransitionIn(0);
			} else if (_firstStatusChangedCheck > 0 && Time.time > _firstStatusChangedCheck + _PLAYER_STATUS_CHECK_TIMEOUT_TIME) {

				// players not ready within timeout, restart search
				_Disconnect();
				_FindMatch(true);

				_StartTransitionIn(0);
			} else if (Time.time > _lastStatusChangedCheck + _PLAYER_STATUS_CHECK_RETRY_TIME) {

				// no status update within retry time, check status again
				_HandleStatusChange();
			}
		}

		if(_onlineLobbyComponent != null) {
			_onlineLobbyComponent.Update();
		}

		// test timeout if alone in a lobby
		if(_timeOutTimer != null && NetPlayer.players.Count < 2) {
			_timeOutTimer.Update();
		}

		// The countdown only ticks once the screen is fully shown. It is checked for null again
		// because the update may complete the timer and clear it.
		if(_autoStartTimer != null && _transitionInFinished) {
			_autoStartTimer.Update();
			if(_autoStartTimer != null) {
				if(_timerOn != null && _timerOff != null) {
					if (_blinkTimer) {
						// The sine runs four cycles per second, so the label switches every eighth
						// of a second. At 2.1 seconds left, sin(16.8π) is positive and the "On"
						// label shows.
						_timerOn.SetActive(Mathf.Sin(_autoStartTimer.timeLeft * Mathf.PI * 2 * 4) > 0);
						_timerOff.SetActive(Mathf.Sin(_autoStartTimer.timeLeft * Mathf.PI * 2 * 4) <= 0);
					} else {
						_timerOn.SetActive(true);
						_timerOff.SetActive(false);
					}
				}

				// Rounded up, so 2.3 seconds shows 3.
				_SetTime(Mathf.CeilToInt(_autoStartTimer.timeLeft));

				// check all goo ready timer (3) reached
				if(_autoStartTimer.timeLeft <= _READY_START_TIME && !_readyStartTimeReached) {
					_AllPlayersReady(); // all players ready
					_readyStartTimeReached = true;
				}
			} else {
				_SetTime(-1);
			}
		} else {
			_SetTime(-1);
		}
	}

	/// <summary>
	/// Raised by the lobby component. With two or more players a quit confirmation is shown first;
	/// alone, the player leaves at once.
	/// </summary>
	private void _HandleBack() {
		// block if allow new players false
		if (!NetManager.instance.openToNewPlayers)
			return;

		// block navigation if not all waiting or ready
		if (!_allWaitingOrReady)
			return;

		if(NetPlayer.players.Count <= 1) {
			// no need to confirm if you are by yourself
			_GoBack();
		} else {
			// confirm back
			_confirmPopup = new ConfirmPopup(LanguageManager.Gets("POPUP_QUIT_TITLE"), LanguageManager.Gets("POPUP_QUIT_MESSAGE"));
			_confirmPopup.confirm += _HandleBackConfirmed;
			_confirmPopup.cancel += _HandleBackCanceled;
			_confirmPopup.close += _HandleConfirmPopupClosed;
			_confirmPopup.Open();
		}
	}

	private void _HandleConnected() {
		_connecting = false;
		// The time-out timer is only made by a peer that created a non-inviter match, with a
		// random length of 60 to 120 seconds, unless the debug flag disables it.
		if(_creating && !Settings.debug.disableLobbyTimeout) {
			_CleanupTimeOutTimer();
			if (_gameSetup.inviteMode != GameSetupData.InviteMode.INVITER) {
				float timeOutTimerTime = UnityEngine.Random.Range(_TIME_OUT_TIME_MIN, _TIME_OUT_TIME_MAX);
				_timeOutTimer = new Timer(timeOutTimerTime);
				_timeOutTimer.complete += _HandleTimeOutTimerComplete;
			}
		}
		_creating = false;

		_CleanupFindMatchCommand();

		_connected = true;
		_UpdateBackPrompt();
		_UpdateInvitePrompt();

		if(_onlineLobbyComponent != null) {
			_onlineLobbyComponent.SetConnected(true);
		}

		// add room handlers
		NetManager.instance.stateMessageHelper.serverReceiveMessage += _HandleServerReceivedStateMessage;
		NetManager.instance.stateMessageHelper.receiveMessage += _HandleReceivedStateMessage;

		// mode helper
		_gameModeMessageHelper = new QueuedNetworkMessageHelper<StringMessage>(109);
		_gameModeMessageHelper.receiveMessage += _HandleReceivedGameModeMessage;

		// time helper
		_timeMessageHelper = new NetworkMessageHelper<FloatMessage>(116);
		_timeMessageHelper.receiveMessage += _HandleReceivedTimeMessage;

		// The host owns the mode: it rolls one if none is set and broadcasts its id.
		if(NetworkServer.active) { // host sets server data

			// select game mode and send it
			if(_gameSetup.gameMode == null) {
				_SelectRandomMode();
			}
			string id = _gameSetup.gameMode.id;
			_gameModeMessageHelper.Send(new StringMessage(id));

			UserManager.instance.currentUser.gameStats.sessionCreated.value = true;

			// send actual invitations, and only on reconnects since the host doesn't actually leave the game loop
			if(_gameSetup.inviteMode == GameSetupData.InviteMode.INVITER && !_repeatSession) {
				if(_gameSetup.inviteIds == null) {
					NetManager.instance.Invite();
				} else {
					NetManager.instance.InviteIds(_gameSetup.inviteIds, LanguageManager.Gets("INVITE_FRIENDS_DEFAULT_MESSAGE"));
				}
			}
		} else {
			// get elo scores
			UserManager.instance.currentUser.gameStats.eloScoreDelta.value = Mathf.Abs(NetManager.instance.eloScore - _eloScore);
			UserManager.instance.currentUser.gameStats.eloScoreBracket.value = Mathf.FloorToInt(_eloScore / 500f)*500;

			UserManager.instance.currentUser.gameStats.sessionJoined.value = true;
		}
	}

	private void _HandleDisconnected() {
		NetManager.instance.ConsumeMatchmakerError();

		// Flags are copied first because _Disconnect resets them.
		bool connected = _connected;
		bool connecting = _connecting;
		bool joinFailed = _joinFailed;

		// cleanup after grabbing vars
		_Disconnect ();

		switch(_gameSetup.inviteMode) {
			case GameSetupData.InviteMode.INVITEE:
				// A failed join already showed its own popup in _HandleJoinFailed, so the
				// host-left message appears only for a real lost or pending connection.
				if(!joinFailed) {
					if(connected || connecting) {
						// failed mid-connection or existing connection, alert invitee of current connection issue
						new MessagePopup(LanguageManager.Gets("POPUP_INVITE_HOST_LEFT_TITLE"), LanguageManager.Gets("POPUP_INVITE_HOST_LEFT_MESSAGE")).Open();
					}
				}
				_LeaveState("MAIN_MENU");
				break;

			case GameSetupData.InviteMode.NONE:
				// Quick match simply searches again; other invite modes go back to the main menu.
				_FindMatch(true);
				break;

			default:
				_LeaveState("MAIN_MENU");
				break;
		}
	}

	private void _HandleError() {
		NetManager.instance.ConsumeMatchmakerError();

		_Disconnect();

		// Only one error popup exists at a time. Closing it leads to the main menu, and _FindMatch
		// refuses to search while it is open.
		if (_errorPopup == null) {
			_errorPopup = new MessagePopup(LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_TITLE"), LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_MESSAGE"), false);
			_errorPopup.close += _HandlePopupClosed;
			_errorPopup.Open();
		}
	}
	private void _HandleJoinFailed(string errorCode) {
		Debug.Log("_HandleJoinFailed " + errorCode);
		OnScreenLog.Add("_HandleJoinFailed " + errorCode);
		_joinFailed = true;
		
		// A full room records stats for the attempted world and type with the join try count. An
		// invitee then gets a room-full popup and stops here.
		bool room_full = errorCode == "ROOM_FULL";
		if(room_full) {
			_ResetMatchingGameStats();
			UserManager.instance.currentUser.gameStats.levelId.value = _gameSetup.selectedWorld + "_" + _gameSetup.selectedType;
			UserManager.instance.currentUser.gameStats.sessionJoinTryCount.value = _sessionJoinCount;
			UserManager.instance.currentUser.gameStats.sessionFull.value = true;

			if(_gameSetup.inviteMode == GameSetupData.InviteMode.INVITEE) {
				new MessagePopup(LanguageManager.Gets("POPUP_INVITE_ROOM_FULL_TITLE"), LanguageManager.Gets("POPUP_INVITE_ROOM_FULL_MESSAGE")).Open();
				return;
			}
		}

		// Only invitees get a popup per error code; for other modes only the flag and the stats
		// change.
		switch(_gameSetup.inviteMode) {
			case GameSetupData.InviteMode.INVITEE:
				switch(errorCode) {
					case "GAME_STARTED":
						new MessagePopup(LanguageManager.Gets("POPUP_INVITE_GAME_STARTED_TITLE"), LanguageManager.Gets("POPUP_INVITE_GAME_STARTED_MESSAGE")).Open();
						break;

					case "INVALID_USER":
						new MessagePopup(LanguageManager.Gets("POPUP_NOT_SIGNED_IN_TITLE"), LanguageManager.Gets("POPUP_NOT_SIGNED_IN_MESSAGE")).Open();
						break;

					case "NET_ERROR":
						new MessagePopup(LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_TITLE"), LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_MESSAGE")).Open();
						break;


					default:
						new MessagePopup(LanguageManager.Gets("POPUP_INVITE_GAME_DOESNT_EXIST_TITLE"), LanguageManager.Gets("POPUP_INVITE_GAME_DOESNT_EXIST_MESSAGE")).Open();
						break;
				}

				break;
		}
	}
	/// <summary>
	/// Called by the find-match command when the search fails; a public match is created instead.
	/// </summary>
	private void _HandleNoMatchFound(object data) {
		_CreateMatch();
	}
	/// <summary>
	/// The server authorizes each state message it receives through the helper.
	/// </summary>
	private void _HandleServerReceivedStateMessage(UnityEngine.Networking.MessageBase obj) {
		NetManager.instance.stateMessageHelper.Authorize();
	}

	private void _HandleReceivedStateMessage(UnityEngine.Networking.MessageBase msg) {
		StringMessage casted = msg as StringMessage;

		string mode = casted.value;

		// confirm shuffle on go
		if(mode == "GAME") {
			List<int> wizardIds = new List<int>();
			foreach(NetPlayer player in NetPlayer.players) {
				wizardIds.Add(player.wizardId);
			}
			_gameSetup.wizardIds = wizardIds.ToArray();
		}
		
		// The message text is used directly as the name of the next state.
		_LeaveState(mode, _gameSetup);
	}

	private void _HandleReceivedGameModeMessage(UnityEngine.Networking.MessageBase msg) {
		StringMessage casted = msg as StringMessage;

		string id = casted.value;
		// The host's id is looked up locally, and the mode's parent world becomes the setup world.
		GameModeModel selectedMode = GameTypeAndModeManager.instance.GetSelectModelById<GameModeModel>(id);

		// set game setup state
		_gameSetup.gameMode = selectedMode;
		_gameSetup.world = _gameSetup.gameMode.parentWorld;

		_SwitchBackground();
		_PlayAmbient();
	}

	private void _HandleReceivedTimeMessage(UnityEngine.Networking.MessageBase msg) {
		// client gets time from server
		if(!NetworkServer.active) {
			FloatMessage casted = msg as FloatMessage;
			float time = casted.value;
			if(time < 0) {
				_CleanupAutoStartTimer(true);
			} else {
				_SetAutoStartTimer(time, TimerMode.Forced, true);
			}
		}
	}

	/// <summary>
	/// Every action goes to the lobby component first. Invite and back are matched per input by
	/// their id with the input name appended. Back only reaches _GoBack here while connecting,
	/// because after that the component raises back itself.
	/// </summary>
	protected override void _HandleAction(string action, float value) {
		// send actions state cannot handle to this state's component
		_onlineLobbyComponent.HandleAction(action, value);

		// invite
		foreach(string input in _gameSetup.inputs) {
			if (NetManager.instance.connected && action == "INVITE" + input && (value > 0) && _IsInviteAllowed()) {
				
				NetManager.instance.Invite();

			} else {
				// back
				if(_connecting && action == _BACK + input && value > 0) {
					// only allow back initially when connecting and call _GoBack directly (_HandleBack only gets called when lobby component handles back)
					_GoBack();
				}
			}
		}
	}

	/// <summary>
	/// Closing the connection-problem popup always ends in the main menu.
	/// </summary>
	private void _HandlePopupClosed(BasePopup popup) {
		_CleanupErrorPopup();
		_LeaveState ("MAIN_MENU");
	}

	#region confirm back listeners

	/// <summary>
	/// Listeners are removed before leaving, so the popup's later close event only runs cleanup.
	/// </summary>
	private void _HandleBackConfirmed(ConfirmPopup popup) {
		_RemoveConfirmPopupListeners();
		_GoBack();
	}
	private void _HandleBackCanceled(ConfirmPopup popup) {
		_RemoveConfirmPopupListeners();
	}
	private void _HandleConfirmPopupClosed(BasePopup popup) {
		_CleanupConfirmPopup();
	}

	#endregion

	/// <summary>
	/// The network session is dropped before the base class reacts to the sign-in change.
	/// </summary>
	protected override void _HandleUserSignedInOrOut(IUser user) {
		_Disconnect();
		base._HandleUserSignedInOrOut(user);
	}

	#endregion

	#region lock and unlock

	/// <summary>
	/// Acts only on change, updating the continue prompt and the component. Both the navigation
	/// menu and the component must exist by then.
	/// </summary>
	private void _SetAllowReady(bool value) {
		if(__allowReady != value) {
			__allowReady = value;

			// set continue prompt in navigation menu
			_navigationMenu.GetItem(_CONTINUE).SetActive(value);

			// change continue available
			_onlineLobbyComponent.allowReady = value;
		}
	}
	/// <summary>
	/// Compares through the getter and stores in the backing field. The open flag is updated only
	/// while all players are waiting or ready, so a transition in that is still pending is not
	/// disturbed.
	/// </summary>
	private void _SetLocked(bool value) {
		if(_locked != value) {
			__locked = value;

			// lock
			_onlineLobbyComponent.locked = _locked;
			if(_allWaitingOrReady) {
				NetManager.instance.openToNewPlayers = !_locked;
			}

			_UpdateBackPrompt();
			_UpdateInvitePrompt();
		}
	}

	/// <summary>
	/// Players being destroyed are skipped, so an empty list or a lobby of only leaving players
	/// counts as all waiting or ready.
	/// </summary>
	private bool _GetAllWaitingOrReady() {
		bool allWaitingOrReady = true;
		foreach (NetPlayer player in NetPlayer.players) {
			if (!player.destroying && player.status != NetPlayer.ReadyStatus.Waiting && player.status != NetPlayer.ReadyStatus.Ready) {
				allWaitingOrReady = false;
			}
		}
		return allWaitingOrReady;
	}
		
	#endregion

	/// <summary>
	///		Different ways a timer can react to being resent by the other wizards.
	/// </summary>
	private enum TimerMode {
		// auto kick players for game start
		Min,

		// auto start if no new people and doesn't change ready status
		Max,

		// always starts
		Forced
	}
}
