/*
 * Runs one game session as a state: it builds the game mode and a game-type controller from the
 * GameSetupData passed to Enable, and feeds that controller Unity's update and fixed update
 * through a helper GameObject. It also turns the controller's finish, quit, retry, next and
 * continue events into state changes. Setup is deferred: _OnStateLoaded only creates the update
 * helper, and the real setup runs from the second update callback. For online games, a NetManager
 * error before that setup aborts it and opens a popup that returns to the online lobby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameStateController : AbstractBricksStateController
{
    private AbstractGameTypeController _gameTypeController;
    private GameSetupData _gameSetup;
    private GameObject _updateHelper;
    private UpdateHandler _updateHandler;
    private AbstractGameMode _gameMode;

    private CreditsPopup _creditsPopup;
    private PlayerStats _playerStats;
    private MessagePopup _networkErrorPopup;
    /// <summary>
    /// Set by the first network error; once set, _HandleUpdate does nothing more and the delayed
    /// setup stops before creating the game.
    /// </summary>
    private bool _networkError;

    /// <summary>
    /// _frameCount counts update callbacks until the delayed setup runs; _started turns true after
    /// it and gates forwarding of Update and FixedUpdate to the game type controller.
    /// </summary>
    private int _frameCount;
    private bool _started;

    public GameStateController()
    {
        _sceneName = "Game";
        // Transition in is started here once the game type controller reports ready, either right
        // after StartGame or from a later update.
        _autoTransitionIn = false;
    }

    //=========== Lifecycle methods -START

    protected override void _OnStateLoaded()
    {
        // A fresh GameObject carrying an UpdateHandler supplies the per-frame callbacks; Disable
        // destroys it.
        _updateHelper = new GameObject();
        _updateHelper.name = "UpdateHelper";
        _updateHandler = _updateHelper.AddComponent<UpdateHandler>();
        _updateHandler.update += _HandleUpdate;
        _updateHandler.fixedUpdate += _HandleFixedUpdate;
        _frameCount = 0;
        _started = false;
    }

    /// <summary>
    /// Deferred setup, called from _HandleUpdate on the second update after load; it runs the base
    /// load step that _OnStateLoaded does not call and then creates the game.
    /// </summary>
    private void _OnDelayedStateLoaded()
    {
        base._OnStateLoaded();

        // From here on this state no longer handles network errors of an online game; only those
        // raised between Enable and this point open the error popup.
        if (_gameSetup.gameType.type == "MULTIPLAYER_ONLINE")
        {
            MonoBehaviourSingleton<NetManager>.instance.error -= _HandleNetworkError;
            MonoBehaviourSingleton<NetManager>.instance.disconnect -= _HandleNetworkError;
        }

        // An error in that window leaves _started false and the game uncreated; the popup opened
        // by _HandleNetworkError takes over from there.
        if(_networkError)
        {
            return;
        }
        
        // Subscribed before CreateGameMode so that a preInit raised during creation reaches the
        // handler, which removes itself on its first call.
        _gameSetup.gameMode.gameModeFactory.preInit += _HandleGameModePreInit;
        
        _gameMode = _gameSetup.gameMode.gameModeFactory.CreateGameMode();
        _gameMode.levelId = _gameSetup.gameMode.id;
        var ambientAudio = _gameSetup.gameMode.gameModeFactory.ambientAudio;
        if (ambientAudio != null)
        {
            // Each ambient id starts its own MusicPlayEffect on the AMBIENT channel.
            foreach (var id in ambientAudio)
            {
                new MusicPlayEffect(id, "AMBIENT").Start();
            }
        }

        // Each known game type gets its own controller. Only the single-player one routes next to
        // _HandleNextTrial; the others use _HandleNext, which is why Disable removes both.
        if (_gameSetup.gameType.type == "SINGLE_PLAYER")
        {
            var gameMode = _gameSetup.gameMode as AbstractSinglePlayerGameModeModel;
            _gameTypeController = new SinglePlayerGameTypeController(
                _gameSetup.inputs[0],
                _gameMode, 
                gameMode,
                MonoBehaviourSingleton<UserManager>.instance.currentUser);
            _gameTypeController.next += _HandleNextTrial;
        }
        else if (_gameSetup.gameType.type == "MULTIPLAYER_LOCAL")
        {
            // The started counter is raised and the user saved at once, so the count is stored
            // even if the match is later abandoned.
            GamePlayStats localGamePlayStats = _playerStats.GetGamePlayStats(_gameSetup.gameMode.parentWorld.type, _gameSetup.gameMode.type);
            localGamePlayStats.localStarted.value++;
            Singleton<SaveDataManager>.instance.SaveUser(MonoBehaviourSingleton<UserManager>.instance.currentUser);
            _gameTypeController = new LocalMultiplayerGameTypeController(_gameSetup, _gameMode);
            _gameTypeController.next += _HandleNext;
        }
        else if (_gameSetup.gameType.type == "SINGLE_PLAYER_LEADERBOARD")
        {
            // Leaderboard games are counted and saved before the game starts, the same way as the
            // multiplayer counters.
            _playerStats.leaderboardGamesPlayed++;
            Singleton<SaveDataManager>.instance.SaveUser(MonoBehaviourSingleton<UserManager>.instance.currentUser);
            var gameMode = _gameSetup.gameMode as SinglePlayerLeaderboardGameModeModel;
            _gameTypeController = new SinglePlayerLeaderboardGameTypeController(
                _gameSetup.inputs[0],
                _gameMode, 
                gameMode,
                MonoBehaviourSingleton<UserManager>.instance.currentUser);
            _gameTypeController.next += _HandleNext;            
        }
        else if (_gameSetup.gameType.type == "MULTIPLAYER_ONLINE")
        {   
            // The same stats object is also handed to the online controller.
            GamePlayStats onlineGamePlayStats = _playerStats.GetGamePlayStats(_gameSetup.gameMode.parentWorld.type, _gameSetup.gameMode.type);
            onlineGamePlayStats.onlineStarted.value++;
            Singleton<SaveDataManager>.instance.SaveUser(MonoBehaviourSingleton<UserManager>.instance.currentUser);

            _gameTypeController = new OnlineMultiplayerGameTypeController(
                _gameSetup.inputs,
                _gameSetup.wizardIds,
                _gameSetup.gameMode,
                _gameMode, 
                onlineGamePlayStats,
                _gameSetup.inviteMode);
            _gameTypeController.next += _HandleNext;
        }
        else if (_gameSetup.gameType.type == "AUTO_BUILD")
        {
            // The number of instances comes from the debug settings.
            _gameTypeController = new AutoBuildGameTypeController(Settings.debug.autoBuildInstances, _gameMode);
            _gameTypeController.next += _HandleNext;
        }

        _gameTypeController.gameFinish += _HandlegameFinish;
        _gameTypeController.gameQuit += _HandleGameQuit;
        _gameTypeController.retry += _HandleRetryLevel;
        _gameTypeController.cont += _HandleContinue;

        // If the controller is not ready right after StartGame, _HandleUpdate polls ready every
        // frame and starts the transition then.
        _gameTypeController.StartGame();

        if (_gameTypeController.ready)
        {
            _StartTransitionIn();
        }

        _started = true;
    }

    /// <summary>
    /// Requires a GameSetupData and throws otherwise. The cursor is hidden, the setup's inputs
    /// become the used controller list, and PlayerStats is loaded, all before base.Enable runs.
    /// </summary>
    public override void Enable(string prevStateName, object data = null)
    {
        if (data == null)
        {
            throw new Exception("GameSetupData cannot be null.");
        }

        if (!(data is GameSetupData))
        {
            throw new Exception("data should be of type GameSetupData.");
        }

        Cursor.visible = false;

        _gameSetup = (GameSetupData) data;
        // A new list is built from the inputs array, so the manager holds its own copy.
        MonoBehaviourSingleton<ControllerManager>.instance.usedControllers = new List<string>(_gameSetup.inputs);

        _networkError = false;
        // Online only: error and disconnect both go to _HandleNetworkError until the delayed setup
        // removes them.
        if (_gameSetup.gameType.type == "MULTIPLAYER_ONLINE")
        {
            MonoBehaviourSingleton<NetManager>.instance.error += _HandleNetworkError;
            MonoBehaviourSingleton<NetManager>.instance.disconnect += _HandleNetworkError;
        }

        _playerStats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS");

        base.Enable(prevStateName, data);
    }

    public override void Disable(string nextStateName)
    {
        base.Disable(nextStateName);

        MonoBehaviourSingleton<ControllerManager>.instance.usedControllers = null;
        // Singletons are checked with exists before use, so Disable still completes when one of
        // those managers is gone.
        if (Singleton<SaveDataManager>.exists && MonoBehaviourSingleton<UserManager>.exists)
        {
            Singleton<SaveDataManager>.instance.SaveUser(MonoBehaviourSingleton<UserManager>.instance.currentUser);
        }

        if (MonoBehaviourSingleton<NetManager>.exists)
        {
            MonoBehaviourSingleton<NetManager>.instance.error -= _HandleNetworkError;
            MonoBehaviourSingleton<NetManager>.instance.disconnect -= _HandleNetworkError;
        }

        _CleanupNetworkErrorPopup();

        if (_gameTypeController != null)
        {
            _gameTypeController.gameFinish -= _HandlegameFinish;
            _gameTypeController.gameQuit -= _HandleGameQuit;
            _gameTypeController.retry -= _HandleRetryLevel;
            _gameTypeController.next -= _HandleNext;
            // Both next handlers are removed because which one was added depends on the game type;
            // removing a handler that was never added has no effect.
            _gameTypeController.next -= _HandleNextTrial;
            _gameTypeController.cont -= _HandleContinue;
            _gameTypeController.Cleanup();
            _gameTypeController = null;
        }

        _playerStats = null;

        new MusicStopEffect().Start();
        if (MonoBehaviourSingleton<AudioManager>.exists)
        {
            MonoBehaviourSingleton<AudioManager>.instance.StopAllSfx();
        }

        if (MonoBehaviourSingleton<RumbleManager>.exists)
        {
            MonoBehaviourSingleton<RumbleManager>.instance.StopAllRumble();
        }

        // Removes the preInit handler in case the game mode was never created and the handler
        // never removed itself.
        if (_gameSetup.gameMode != null && _gameSetup.gameMode.gameModeFactory != null)
        {
            _gameSetup.gameMode.gameModeFactory.preInit -= _HandleGameModePreInit;
        }

        if (_updateHandler != null)
        {
            _updateHandler.update -= _HandleUpdate;
            _updateHandler.fixedUpdate -= _HandleFixedUpdate;

            // Destroying the helper ends the update callbacks for this state.
            UnityEngine.Object.Destroy(_updateHelper);
            _updateHelper = null;
        }

        _CleanupCreditsPopup();
    }

    private void _CleanupCreditsPopup()
    {
        if (_creditsPopup != null)
        {
            _creditsPopup.close -= _HandleCreditsClosed;
            _creditsPopup.Cleanup();
            _creditsPopup = null;
        }
    }

    private void _CleanupNetworkErrorPopup()
    {
        if (_networkErrorPopup != null)
        {
            _networkErrorPopup.close -= _HandleNetworkErrorPopupClose;
            _networkErrorPopup.Cleanup();
            _networkErrorPopup = null;
        }
    }
    //=========== Lifecycle methods -END

    private bool _UnlockWorlds()
    {
        // Unlocks every locked world of the current game type whose medalCost is covered by the
        // current user's medal count, and returns true if this call unlocked at least one. With 12
        // medals and locked worlds costing 10 and 20, only the first unlocks and the result is
        // true.
        var result = false;
        var numMedals = Singleton<GameTypeAndModeManager>.instance.GetMedalCountCurrentUser();

        foreach (var selectModel in _gameSetup.gameType.worlds)
        {
            var worldModel = selectModel as WorldModel;

            if (!worldModel.unlocked && worldModel.medalCost <= numMedals)
            {
                worldModel.unlocked = true;
                result = true;
            }
        }

        return result;
    }

    private bool _isGameInWorld(WorldModel world, GameModeModel game)
    {
        // Membership is decided by comparing ids, not object references.
        foreach (var gameModeModel in world.gameModes)
        {
            if (gameModeModel.id == game.id)
            {
                return true;
            }
        }

        return false;
    }

    //=========== Event handlers - START

    private void _HandleGameModePreInit(AbstractGameMode gameMode)
    {
        // Removes itself first, so the setup below runs once per subscription.
        _gameSetup.gameMode.gameModeFactory.preInit -= _HandleGameModePreInit;
        
        // A retry skips the introduction; _HandleRetryLevel sets retry, and the other exits clear
        // it.
        gameMode.skipIntroduction = _gameSetup.retry;

        gameMode.SetExplanationResource(_gameSetup.gameMode.explanationId);
        gameMode.SetMusicResources(_gameSetup.gameMode.gameModeFactory.musicAudio);

        if (_gameSetup.gameMode is MultiplayerGameModeModel)
        {
            var multiplayerGameModeModel = _gameSetup.gameMode as MultiplayerGameModeModel;
            // explanationShown is stored on the mode model, so the explanation is skipped from the
            // second play of that mode onward.
            gameMode.skipExplanation = gameMode.skipExplanation || multiplayerGameModeModel.explanationShown;
            multiplayerGameModeModel.explanationShown = true;
        }

        if (_gameSetup.gameMode is SinglePlayerLeaderboardGameModeModel)
        {
            var mode = _gameSetup.gameMode as SinglePlayerLeaderboardGameModeModel;
            gameMode.skipExplanation = gameMode.skipExplanation || mode.explanationShown;
            mode.explanationShown = true;
        }

        if (gameMode is AbstractSinglePlayerGameMode)
        {
            var singlePlayerGameMode = gameMode as AbstractSinglePlayerGameMode;
            // Single-player modes also skip the explanation on a retry.
            singlePlayerGameMode.skipExplanation = gameMode.skipExplanation || _gameSetup.retry;
        }
    }

    private void _HandleNetworkError()
    {
        // Only the first error or disconnect opens the popup; later ones are ignored while it is
        // open.
        if (_networkErrorPopup != null)
        {
            return;
        }

        _networkError = true;
        // The network session is cleaned up and disconnected right away, before the player closes
        // the popup.
        MonoBehaviourSingleton<NetManager>.instance.CleanupObjects();
        MonoBehaviourSingleton<NetManager>.instance.Disconnect();
        _networkErrorPopup = new MessagePopup(
            LanguageManager.Gets("POPUP_NETWORK_ERROR_TITLE"), 
            LanguageManager.Gets("POPUP_NETWORK_ERROR_MESSAGE"), false);        
        _networkErrorPopup.close += _HandleNetworkErrorPopupClose;
        _networkErrorPopup.Open();
    }

    private void _HandleNetworkErrorPopupClose(BasePopup popup)
    {
        _CleanupNetworkErrorPopup();
        MonoBehaviourSingleton<AudioManager>.instance.StopMusic(null);
        // The setup is passed on to the online lobby.
        _LeaveState("ONLINE_LOBBY", _gameSetup);
    }

    private void _HandleUpdate()
    {
        if(_networkError)
        {
            return;
        }

        // The first update only counts, and setup runs on the second, so one full frame passes
        // after the scene loads before the game is created.
        if (!_started)
        {
            if (_frameCount == 1)
            {
                _OnDelayedStateLoaded();
            }
            _frameCount ++;
        }

        else
        {
            // Polls for readiness when the controller was not ready right after StartGame.
            if (!_transitionInStarted && _gameTypeController != null && _gameTypeController.ready)
            {
                _StartTransitionIn();
            }

            if (_playerStats != null)
            {
                // timePlayed grows by each frame's delta in seconds while the game runs.
                _playerStats.timePlayed += Time.deltaTime;
            }

            if (_gameTypeController != null)
            {
                _gameTypeController.Update();
            }
        }
    }

    private void _HandleFixedUpdate()
    {
        if (_started && _gameTypeController != null)
        {
            _gameTypeController.FixedUpdate();
        }
    }

    private void _HandlegameFinish(string[] winningControllerIds, float[] towerValues)
    {
        _gameSetup.retry = false;
        // A finished game returns to game mode selection without passing the setup.
        _LeaveState("GAME_MODE_SELECT");
    }

    private void _HandleGameQuit(string state)
    {
        _gameSetup.retry = false;

        // A null or empty target state falls back to MAIN_MENU.
        if (String.IsNullOrEmpty(state))
        {
            state = "MAIN_MENU";
        }

        // Worlds whose medal cost is now met are unlocked before leaving; the returned flag is not
        // needed here.
        _UnlockWorlds();

        _LeaveState(state, _gameSetup);
    }

    private void _HandleRetryLevel()
    {
        // Marks the reload as a retry, so the reloaded level skips its introduction in
        // _HandleGameModePreInit.
        _gameSetup.retry = true;
        _LeaveState("RELOAD_LEVEL", _gameSetup);
    }

    private void _HandleNext()
    {
        _gameSetup.retry = false;

        // With more than one mode in the pool, a mode other than the current one is picked at
        // random. For a pool of A, B and C with B current, the list becomes A and C, and
        // Random.Range(0, 2) gives index 0 or 1. With a null pool or a single mode, the same mode
        // is reloaded.
        if (_gameSetup.gameModes != null && _gameSetup.gameModes.Count > 1)
        {
            var list = new List<GameModeModel>(_gameSetup.gameModes.ToArray());
            list.Remove(_gameSetup.gameMode);
            _gameSetup.gameMode = list[UnityEngine.Random.Range(0, list.Count)];
        }

        _LeaveState("RELOAD_LEVEL", _gameSetup);
    }

    private void _HandleNextTrial()
    {
        _gameSetup.retry = false;

        // A newly unlocked world sends the player to level selection instead of the next level.
        if (_UnlockWorlds())
        {
            _LeaveState("SINGLE_PLAYER_LEVEL_SELECT", _gameSetup);
        }
        else
        {
            // The next world is looked up from the current world before gameMode changes, and the
            // played mode is kept so it can be restored.
            var worldModel = Singleton<GameTypeAndModeManager>.instance.GetNextGameWorldModelById(_gameSetup.world.id);
            var playedGame = _gameSetup.gameMode;
            
            // A null result means there is no next level and shows the credits. A next mode that
            // is not an AbstractSinglePlayerGameModeModel also gives null.
            _gameSetup.gameMode = Singleton<GameTypeAndModeManager>.instance.GetNextGameModeModelById(_gameSetup.gameMode.id) as AbstractSinglePlayerGameModeModel;
            if (_gameSetup.gameMode != null)
            {
                var playedGameInSameWorld = _isGameInWorld(_gameSetup.world, _gameSetup.gameMode);
                // When the next mode lies in another world, the setup moves to the next world. The
                // level loads only if that world is unlocked; otherwise the played mode is
                // restored and level selection opens.
                if (!playedGameInSameWorld)
                {
                    _gameSetup.world = worldModel;
                }

                if (playedGameInSameWorld || (worldModel != null && worldModel.unlocked))
                {
                    _LeaveState("RELOAD_LEVEL", _gameSetup);
                }
                else
                {
                    _gameSetup.gameMode = playedGame;
                    _LeaveState("SINGLE_PLAYER_LEVEL_SELECT");
                }
            }
            else
            {
                // Closing the credits leads to START through _HandleCreditsClosed.
                _creditsPopup = new CreditsPopup();
                _creditsPopup.close += _HandleCreditsClosed;
                _creditsPopup.Open();
            }
        }
    }

    private void _HandleContinue()
    {
        _LeaveState("MAIN_MENU");
    }

    protected override void _HandleUserSignedInOrOut(IUser user)
    {
        // The game type controller is told to prepare leaving for the main menu, and a popup
        // explains that another user signed in.
        _gameTypeController.PrepareExitToMainMenu();
        new MessagePopup(LanguageManager.Gets("POPUP_OTHER_USER_SIGNED_IN_TITLE"), LanguageManager.Gets("POPUP_OTHER_USER_SIGNED_IN_MESSAGE"), true).Open();
    }

    private void _HandleCreditsClosed(BasePopup creditsPopup)
    {
        _CleanupCreditsPopup();
        _LeaveState("START");
    }

    //=========== Event handlers - END
}
