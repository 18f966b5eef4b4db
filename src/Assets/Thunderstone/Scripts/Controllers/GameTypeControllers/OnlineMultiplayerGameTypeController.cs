/*
 * Runs an online match in which every player's board has its own game controller and state is kept
 * consistent over the network through message helpers. The constructor hooks network events and
 * builds the helpers. The server then waits until every non-local player reports Waiting, runs
 * _Init and sends each connection the game-mode setup; clients run _Init when that setup arrives.
 * Once every player is ready the server broadcasts one ReadyMessage, which starts play. Local
 * state changes go to the server, which rebroadcasts them and asks every client for its state at
 * the sender's timestamp before the game mode judges them. Disconnects lead to host migration or
 * to a network-error popup, and the end of a match updates experience and Elo.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

public class OnlineMultiplayerGameTypeController : AbstractGameTypeController
{
    /// <summary>
    /// Any controller id that begins with this text gets a RemoteGameController in
    /// _CreateGameController; any other id gets a LocalGameController.
    /// </summary>
    private const string _REMOTE_PLAYER_PREFIX = "RemotePlayer";
    /// <summary>
    /// Seconds between _GamesFinished and the end popup; the timer is ticked from Update.
    /// </summary>
    private const float _FINISHED_TIME = 3.5f;
    /// <summary>
    /// Interval in scaled Time.time at which the server's Update re-runs _HandlePlayerStatusChanged
    /// until the ready message has been sent.
    /// </summary>
    private const float _PLAYER_STATUS_CHECK_RETRY_TIME = 2.0f;
    /// <summary>
    /// If the ready message is still unsent this many seconds after the first status check, Update
    /// raises a network error.
    /// </summary>
    private const float _PLAYER_STATUS_CHECK_TIMEOUT_TIME = 10.0f;
    /// <summary>
    /// Measured against Time.realtimeSinceStartup because Time.timeScale is 0 during migration, so
    /// a scaled clock would never reach the timeout.
    /// </summary>
    private const float _HOST_MIGRATION_TIMEOUT_TIME = 10.0f;

    /// <summary>
    /// One entry per local player, used in the order local players appear in NetPlayer.players; the
    /// constructor rejects a null or empty array.
    /// </summary>
    private string[] _localInputs;
    /// <summary>
    /// Indexed by position in NetPlayer.players, so it needs an entry for every player, local and
    /// remote.
    /// </summary>
    private int[] _wizardIds;

    /// <summary>
    /// Two-way map between players and controllers. _HandlePlayerDestroyed removes entries from
    /// both, but the controller stays in _gameControllers, so these maps can hold fewer entries
    /// than _gameControllers.
    /// </summary>
    private Dictionary<NetPlayer, AbstractGameController> _netPlayerGameControllers;
    private Dictionary<AbstractGameController, NetPlayer> _gameControllerNetPlayers;

    /// <summary>
    /// The server sends the game-mode setup once per connection; on clients the received setup
    /// triggers _Init.
    /// </summary>
    private NetworkWriterMessageHelper _gameModeSetupMessageHelper;

    private NetworkMessageHelper<ReadyMessage> _readyMessageHelper;

    /// <summary>
    /// Clients send timestamped state requests to the server, and the server rebroadcasts them to
    /// all clients without the timestamp.
    /// </summary>
    private ServerClientNetworkMessageHelper<PlayerStringFloatMessage, TimestampedPlayerStringFloatMessage> _gameStateMessageHelper;
    private NetworkMessageHelper<BaskStateDataMessage> _gameBaskStateMessageHelper;
    private NetworkMessageHelper<PlayerFloatMessage> _gameEndMessageHelper;
    private NetworkMessageHelper<GameWonMessage> _gameWonMessageHelper;

    /// <summary>
    /// The server sends a timestamp to clients; each client replies with one message per local
    /// player, holding that player's state and, in floatValue, the same timestamp.
    /// </summary>
    private ServerClientNetworkMessageHelper<FloatMessage, PlayerStringFloatMessage> _gameStateAtTimeMessageHelper;

    private NetworkMessageHelper<AudioEffectMessage> _audioMessageHelper;

    /// <summary>
    /// Maps a timestamp to the state each controller reported at that time. A timestamp is handled
    /// only when it holds as many reports as there are net players and it is the earliest pending
    /// one.
    /// </summary>
    private Dictionary<float, Dictionary<AbstractGameController, string>> _gameStatesAtTime = new Dictionary<float, Dictionary<AbstractGameController, string>>();

    private List<AbstractNetworkGameDataModelSyncer> _dataModelSyncers = new List<AbstractNetworkGameDataModelSyncer>();

    /// <summary>
    /// -1 means no status check has run yet. Starting a host migration resets it, so the Update
    /// timeout counts from the first check after migration.
    /// </summary>
    private float _firstPlayerStatusChangedCheck = -1;
    private Timer _finishedTimer;

    /// <summary>
    /// Connections that have already received the setup, so repeated status checks do not send it
    /// again.
    /// </summary>
    private List<NetworkConnection> _setupConnections = new List<NetworkConnection>();

    private ConfirmPopup _confirmPopup;
    private MessagePopup _networkErrorPopup;
    private HostMigrationPopup _migrationPopup;
    private GameInfoPopup _gameInfoPopup;
    private GameInfoButtonPopup _gameInfoButtonPopup;
    private LevelUpdatePopup _levelUpdatePopup;

    private bool _initialized;
    private bool _setupCompleted;
    private bool _allGameControllersReady;
    private bool _startGameCalled;
    private bool _gamePlaying;

    /// <summary>
    /// Time.time of the last server status check; Update retries once this is more than the retry
    /// interval old.
    /// </summary>
    private float _lastPlayerStatusChangedCheck;
    private bool _readyMessageSent;

    private bool _gameWon;

    private List<CountDownEffect> _countDownEffects = new List<CountDownEffect>();

    /// <summary>
    /// Set on every exit path that disconnects, so that Cleanup also asks NetManager to remove
    /// networked objects.
    /// </summary>
    private bool _removeNetworkObjectsOnCleanup;

    /// <summary>
    /// Each player's Elo captured in _Init. _UpdateEloScore reads opponents' ratings from here, so
    /// they are still available after an opponent's player object is gone.
    /// </summary>
    private Dictionary<AbstractGameController, int> _gameControllerEloScores = new Dictionary<AbstractGameController, int>();

    private GamePlayStats _gamePlayStats;

    /// <summary>
    /// float.MaxValue means no migration is running, which keeps the timeout test in Update from
    /// ever passing.
    /// </summary>
    private float _hostMigrationStartedAt = float.MaxValue;
    /// <summary>
    /// The last state request each local player sent, resent to the new server after host
    /// migration.
    /// </summary>
    private Dictionary<NetPlayer, TimestampedPlayerStringFloatMessage> _lastSentLocalGameStateRequestMessage = new Dictionary<NetPlayer, TimestampedPlayerStringFloatMessage>();

    private EffectRunner _effectRunner = new EffectRunner();

    private GameModeModel _gameModeModel;

    private bool _eloScoreUpdated;

    private GameSetupData.InviteMode _inviteMode;

    /// <summary>
    /// Snapshot of all players taken in _Init and handed to popups, so their info survives players
    /// leaving.
    /// </summary>
    private List<NetPlayerAtStartup> _netplayersAtStartup;

    /// <summary>
    /// Sets fields and hooks networking. If _SetupNetworking fails because the server has one
    /// player or fewer, it returns after a network error has already been raised. Otherwise the
    /// server evaluates player status at once, and clients mark their local players Waiting, the
    /// status the server requires of every non-local player before it initialises.
    /// </summary>
    public OnlineMultiplayerGameTypeController(string[] localInputs, int[] wizardIds, GameModeModel gameModeModel, AbstractGameMode gameMode, GamePlayStats gamePlayStats, GameSetupData.InviteMode inviteMode) : base(gameMode)
    {
        if (localInputs == null || localInputs.Length == 0)
        {
            throw new System.Exception("You have to supply at least 1 input to start a multiplayergame.");
        }

        _gameModeModel = gameModeModel;

        _gamePlayStats = gamePlayStats;

        _localInputs = localInputs;
        _wizardIds = wizardIds;

        _inviteMode = inviteMode;
        
        if (!_SetupNetworking())
        {
            return;
        }

        if (NetworkServer.active)
        {
            _HandlePlayerStatusChanged();
        }
        else
        {
            foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
            {
                player.status = NetPlayer.ReadyStatus.Waiting;
            }
        }
    }

    /// <summary>
    /// Runs at most once: on the server from _HandlePlayerStatusChanged, on clients from the setup
    /// message. It builds all controllers, data-model syncers, popups and Elo data, then calls
    /// gameMode.Setup and checks readiness.
    /// </summary>
    private void _Init()
    {
        if (_initialized)
        {
            return;
        }

        _initialized = true;

        // Subscribing here, not in the constructor, means game-end and win events are only handled
        // once controllers exist.
        _gameMode.gameEnd += _HandleGameEnded;
        _gameMode.gameModeEnd += _HandleGameWon;

        _SetWorldObjectSpawner(new OnlineWorldObjectSpawner());

        // Taken before any player can drop out, so popups receive the full starting line-up.
        _netplayersAtStartup = new List<NetPlayerAtStartup>();
        foreach (NetPlayer player in NetPlayer.players)
        {
            _netplayersAtStartup.Add(new NetPlayerAtStartup(player));
        }

        _gameInfoPopup = new GameInfoPopup(_gameModeModel, _netplayersAtStartup);
        // Built closed; it is opened and closed from _HandleAction while the player-overview
        // action is held.
        _gameInfoPopup.Close();



        _gameInfoButtonPopup = new GameInfoButtonPopup();
        _gameInfoButtonPopup.close += _HandleGameInfoButtonPopupClose;
        _gameInfoButtonPopup.Open();

        _netPlayerGameControllers = new Dictionary<NetPlayer, AbstractGameController>();
        _gameControllerNetPlayers = new Dictionary<AbstractGameController, NetPlayer>();

        _spellCaster = new OnlineSpellCaster();
        ((OnlineSpellCaster)_spellCaster).SetNetPlayerGameControllers(_netPlayerGameControllers);

        // Controller order follows NetPlayer.players, the same order every index into _wizardIds
        // uses.
        int numPlayers = NetPlayer.players.Count;

        int minEloScore = int.MaxValue;
        int maxEloScore = int.MinValue;

        // Counts local players seen so far and indexes _localInputs. With players [remote, local,
        // local], index 1 uses _localInputs[0] and index 2 uses _localInputs[1], while the wizard
        // ids come from _wizardIds[1] and _wizardIds[2].
        int localPlayerCount = 0;
        for (int i = 0; i < numPlayers; i++)
        {
            AbstractGameController gameController;
            NetPlayer player = NetPlayer.players[i];

            if (player.isLocalPlayer)
            {
                gameController = _SetupGameController(i, numPlayers, _localInputs[localPlayerCount], _wizardIds[i]);
                localPlayerCount++;

                // isHost is written once for each local player and is true only when that player
                // is at index 0, so the last local player in the list sets the final value.
                if (i == 0)
                {
                    MonoBehaviourSingleton<UserManager>.instance.currentUser.gameStats.isHost.value = true;
                }
                else
                {
                    MonoBehaviourSingleton<UserManager>.instance.currentUser.gameStats.isHost.value = false;
                }
            }
            else
            {
                // Remote controllers take the player's id as controller id and are bound to the
                // NetPlayer so they can follow it.
                gameController = _SetupGameController(i, numPlayers, player.id, _wizardIds[i]);
                ((RemoteGameController)gameController).SetPlayer(player);
            }

            _SetupGameModelForNetPlayer(gameController.gameModel, player);

            gameController.statusChange += _HandleGameControllerStatusChanged;

            _netPlayerGameControllers.Add(player, gameController);
            _gameControllerNetPlayers.Add(gameController, player);

            // Tracks the Elo spread across all players: with 1200, 1350 and 1100 the delta stored
            // below is 1350 - 1100 = 250.
            _gameControllerEloScores[gameController] = player.eloScore;
            if (player.eloScore < minEloScore)
            {
                minEloScore = player.eloScore;
            }
            if (player.eloScore > maxEloScore)
            {
                maxEloScore = player.eloScore;
            }
        }

        MonoBehaviourSingleton<UserManager>.instance.currentUser.gameStats.eloScoreDelta.value = maxEloScore - minEloScore;
        MonoBehaviourSingleton<UserManager>.instance.currentUser.gameStats.sessionStarted.value = true;
        
        // Evaluates readiness once now that every controller is subscribed, because controllers
        // may already be ready and would raise no further event.
        _HandleGameControllerStatusChanged();

        _gameMode.Setup();

        MonoBehaviourSingleton<AudioManager>.instance.playSfx += _HandlePlaySfx;

        // _CheckReady requires this flag, so local players cannot be marked ready before setup has
        // finished.
        _setupCompleted = true;

        _CheckReady();
        
    }

    /// <summary>
    /// Unhooks every handler this class added, from network, players, helpers, popups, audio and
    /// countdown effects, then defers to the base. Both disconnect handlers are removed because
    /// during migration the disconnect event is routed to _HandleNetworkError instead.
    /// </summary>
    public override void Cleanup()
    {
        if (_effectRunner != null)
        {
            _effectRunner.Cleanup();
        }

        if (MonoBehaviourSingleton<NetManager>.exists)
        {
            MonoBehaviourSingleton<NetManager>.instance.disconnect -= _HandleNetworkDisconnect;
            MonoBehaviourSingleton<NetManager>.instance.disconnect -= _HandleNetworkError;
            MonoBehaviourSingleton<NetManager>.instance.error -= _HandleNetworkError;
            MonoBehaviourSingleton<NetManager>.instance.matchmakerError -= _HandleMatchMakerError;
            MonoBehaviourSingleton<NetManager>.instance.migrateAsHost -= _HandleMigratedAsHost;
            MonoBehaviourSingleton<NetManager>.instance.migrateAsClient -= _HandleMigratedAsClient;
        }

        if (_gameInfoPopup != null)
        {
            _gameInfoPopup.Cleanup();
        }

        if (_netplayersAtStartup != null)
        {
            foreach (NetPlayerAtStartup netplyer in _netplayersAtStartup)
            {
                netplyer.Cleanup();
            }
        }


        // Only set on exit paths that disconnect, so ordinary cleanup leaves networked objects
        // alone.
        if (_removeNetworkObjectsOnCleanup)
        {
            MonoBehaviourSingleton<NetManager>.instance.CleanupObjects();
        }

        NetPlayer.destroy -= _HandlePlayerDestroyed;

        foreach (NetPlayer player in NetPlayer.players)
        {
            player.statusChange -= _HandlePlayerStatusChanged;
        }

        if (_gameModeSetupMessageHelper != null)
        {
            _gameModeSetupMessageHelper.receiveMessage -= _HandleGameModeSetupMessageReceived;
            _gameModeSetupMessageHelper.Cleanup();
            _gameModeSetupMessageHelper = null;
        }

        if (_readyMessageHelper != null)
        {
            _readyMessageHelper.receiveMessage -= _HandleReadyMessageReceived;
            // Either ready handler may still be attached, depending on whether the first start or
            // a migration was pending.
            _readyMessageHelper.receiveMessage -= _HandleReadyMessageAfterMigrationReceived;
            _readyMessageHelper.Cleanup();
            _readyMessageHelper = null;
        }

        if (_gameStateMessageHelper != null)
        {
            _gameStateMessageHelper.clientReceiveMessage -= _HandleClientGameStateMessageReceived;
            _gameStateMessageHelper.serverReceiveMessage -= _HandleServerGameStateMessageReceived;
            _gameStateMessageHelper.Cleanup();
            _gameStateMessageHelper = null;
        }

        if (_gameBaskStateMessageHelper != null)
        {
            _gameBaskStateMessageHelper.receiveMessage -= _HandleBaskGameStateMessageReceived;
            _gameBaskStateMessageHelper.Cleanup();
            _gameBaskStateMessageHelper = null;
        }

        if (_gameEndMessageHelper != null)
        {
            _gameEndMessageHelper.receiveMessage -= _HandleGameEndMessageReceived;
            _gameEndMessageHelper.Cleanup();
            _gameEndMessageHelper = null;
        }

        if (_gameWonMessageHelper != null)
        {
            _gameWonMessageHelper.receiveMessage -= _HandleGameWonMessageReceived;
            _gameWonMessageHelper.Cleanup();
            _gameWonMessageHelper = null;
        }

        if (_gameStateAtTimeMessageHelper != null)
        {
            _gameStateAtTimeMessageHelper.clientReceiveMessage -= _HandleClientGameStateAtTimeMessageReceived;
            _gameStateAtTimeMessageHelper.serverReceiveMessage -= _HandleServerGameStateAtTimeMessageReceived;
            _gameStateAtTimeMessageHelper.Cleanup();
            _gameStateAtTimeMessageHelper = null;
        }

        if (_audioMessageHelper != null)
        {
            _audioMessageHelper.receiveMessage -= _HandleAudioMessageReceived;
            _audioMessageHelper.Cleanup();
            _audioMessageHelper = null;
        }

        foreach (AbstractNetworkGameDataModelSyncer syncer in _dataModelSyncers)
        {
            syncer.Cleanup();
        }
        _dataModelSyncers.Clear();

        if (_finishedTimer != null)
        {
            _finishedTimer.complete -= _HandleFinishedTimerCompleted;
            _finishedTimer = null;
        }

        if (_gameMode != null)
        {
            _gameMode.gameEnd -= _HandleGameEnded;
            _gameMode.gameModeEnd -= _HandleGameWon;
        }

        _CleanupConfirmPopup();
        _CleanupNetworkErrorPopup();

        foreach (AbstractGameController gameController in _gameControllers.Values)
        {
            gameController.statusChange -= _HandleGameControllerStatusChanged;
        }

        if (_migrationPopup != null)
        {
            _migrationPopup.close -= _HandleMigrationPopupClosed;
            _migrationPopup.minTimeVisible -= _HandleMigrationPopupMinTimeVisible;
            _migrationPopup.Cleanup();
        }

        _CleanupGameInfoButtonPopup();

        _CleanupLevelUpdatePopup();

        if (MonoBehaviourSingleton<AudioManager>.exists)
        {
            MonoBehaviourSingleton<AudioManager>.instance.playSfx -= _HandlePlaySfx;
        }

        // Countdown effects may still be running if cleanup happens mid-migration.
        foreach (CountDownEffect effect in _countDownEffects)
        {
            if (effect != null)
            {
                effect.finish -= _HandleMigratedCountDownFinish;
            }
        }


        base.Cleanup();
    }

    private void _CleanupNetworkErrorPopup()
    {
        if (_networkErrorPopup != null)
        {
            _networkErrorPopup.close -= _HandleMessageClose;
            _networkErrorPopup.Cleanup();
            _networkErrorPopup = null;
        }
    }

    private void _CleanupConfirmPopup()
    {
        if (_confirmPopup != null)
        {
            _confirmPopup.cancel -= _HandleQuitCanceled;
            _confirmPopup.confirm -= _HandleQuitConfirmed;
            _confirmPopup.Cleanup();
        }
    }

    private void _CleanupGameInfoButtonPopup()
    {
        if (_gameInfoButtonPopup != null)
        {
            _gameInfoButtonPopup.close -= _HandleGameInfoButtonPopupClose;
            _gameInfoButtonPopup.Cleanup();
            _gameInfoButtonPopup = null;
        }
    }

    private void _CleanupLevelUpdatePopup()
    {
        if (_levelUpdatePopup != null)
        {
            _levelUpdatePopup.close -= _HandleLevelUpdatePopupClosed;
            _levelUpdatePopup.close -= _HandleLevelUpdatePopupClosedOnQuit;
            _levelUpdatePopup.Cleanup();
            _levelUpdatePopup = null;
        }
    }

    /// <summary>
    /// The confirm popup belongs to the pause menu's quit flow, so it is removed together with the
    /// menu.
    /// </summary>
    protected override void _CleanupPauseMenu()
    {
        _CleanupConfirmPopup();
        base._CleanupPauseMenu();
    }

    /// <summary>
    /// Game controllers are stepped here because this controller owns them; the effect runner
    /// drives migration countdowns.
    /// </summary>
    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (_effectRunner != null)
        {
            _effectRunner.FixedUpdate();
        }

        if (_gameControllers != null)
        {
            foreach (AbstractGameController gameController in _gameControllers.Values)
            {
                if (gameController != null)
                {
                    gameController.FixedUpdate();
                }
            }
        }
    }

    /// <summary>
    /// Drives the finished timer, the migration popup and its timeout, and, on the server before
    /// the ready message, the periodic player-status retry and its timeout.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (_finishedTimer != null)
        {
            _finishedTimer.Update();
        }

        if (_effectRunner != null)
        {
            _effectRunner.Update();
        }

        if (_migrationPopup != null)
        {
            _migrationPopup.Update();

            // With a migration started at realtime 100 s, this fires after 110 s, once only,
            // because the start time is reset to MaxValue. A new host drops every remote player
            // that never became ready; a client gives up with a network error.
            if (Time.realtimeSinceStartup > _hostMigrationStartedAt + _HOST_MIGRATION_TIMEOUT_TIME)
            {
                _hostMigrationStartedAt = float.MaxValue;

                if (NetworkServer.active)
                {
                    NetPlayer[] players = NetPlayer.players.ToArray();    // Create an array to avoid concurrent modifications

                    foreach (NetPlayer player in players)
                    {
                        if (!player.isLocalPlayer && !player.ready)
                        {
                            NetworkServer.Destroy(player.gameObject);
                        }
                    }
                }
                else
                {
                    Debug.Log("Timed out during host migration, treat this as a network error");
                    _HandleNetworkError();
                }
            }
        }

        // With the first check at Time.time 5, checks repeat about every 2 s and an error is
        // raised after 15. Time.time is scaled, so neither test advances while timeScale is 0.
        if (NetworkServer.active && !_readyMessageSent)
        {
            if (_firstPlayerStatusChangedCheck > 0f && Time.time > _firstPlayerStatusChangedCheck + _PLAYER_STATUS_CHECK_TIMEOUT_TIME)
            {
                Debug.Log("Player status check timed out, treat this as a network error");
                _HandleNetworkError();
            }
            else if (Time.time > _lastPlayerStatusChangedCheck + _PLAYER_STATUS_CHECK_RETRY_TIME)
            {
                _HandlePlayerStatusChanged();
            }
        }
    }

    /// <summary>
    /// Only records the request; base.StartGame runs when the server's ready message arrives in
    /// _HandleReadyMessageReceived.
    /// </summary>
    public override void StartGame()
    {
        _startGameCalled = true;
        _CheckReady();
    }

    /// <summary>
    /// Disconnects first and sets the flag so that Cleanup also removes networked objects.
    /// </summary>
    public override void PrepareExitToMainMenu()
    {
        _removeNetworkObjectsOnCleanup = true;
        MonoBehaviourSingleton<NetManager>.instance.Disconnect();

        base.PrepareExitToMainMenu();
    }

    /// <summary>
    /// A local player is marked ready only when start was requested, setup has finished and all
    /// controllers are ready, whichever of the three comes last. The server reads these flags in
    /// _HandlePlayerStatusChanged and _GetReady.
    /// </summary>
    private void _CheckReady()
    {
        if (_startGameCalled && _setupCompleted && _allGameControllersReady)
        {
            foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
            {
                player.ready = true;
            }
        }
    }

    /// <summary>
    /// A plain prefix test on the id: an id shorter than the prefix, or with any other start,
    /// produces a LocalGameController carrying the shared play stats.
    /// </summary>
    protected override AbstractGameController _CreateGameController(string id)
    {
        if (id.Length >= _REMOTE_PLAYER_PREFIX.Length && id.Substring(0, _REMOTE_PLAYER_PREFIX.Length) == _REMOTE_PLAYER_PREFIX)
        {
            return new RemoteGameController(id);
        }
        else
        {
            return new LocalGameController(id, "MULTIPLAYER_ONLINE")
            {
                gamePlayStats = _gamePlayStats
            };
        }
    }

    /// <summary>
    /// Resets local players to status None and shows the end popup after _FINISHED_TIME seconds
    /// through _HandleFinishedTimerCompleted.
    /// </summary>
    protected override void _GamesFinished()
    {
        _gamePlaying = false;
        foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
        {
            player.status = NetPlayer.ReadyStatus.None;
        }

        _finishedTimer = new Timer(_FINISHED_TIME, false);
        _finishedTimer.complete += _HandleFinishedTimerCompleted;
    }

    /// <summary>
    /// Adds one network syncer for each data model this game model actually contains, choosing an
    /// int, string, float or bool syncer to match the model's type. All syncers are re-synced after
    /// a migration countdown and cleaned up in Cleanup.
    /// </summary>
    private void _SetupGameModelForNetPlayer(GameModel gameModel, NetPlayer player)
    {
        if (gameModel.ContainsDataModel(GameModelDataModelTypes.HEALTH))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelIntSyncer(player, GameModelDataModelTypes.HEALTH, gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.HEALTH)));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.BRICK_LEFT))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelIntSyncer(player, GameModelDataModelTypes.BRICK_LEFT, gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.BRICK_LEFT)));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.BRICKS_USED))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelIntSyncer(player, GameModelDataModelTypes.BRICKS_USED, gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.BRICKS_USED)));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.NEXT_BRICK))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelStringSyncer(player, GameModelDataModelTypes.NEXT_BRICK, gameModel.GetDataModel<DataModelString>(GameModelDataModelTypes.NEXT_BRICK)));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.SPELL))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelStringSyncer(player, GameModelDataModelTypes.SPELL, gameModel.GetDataModel<DataModelString>(GameModelDataModelTypes.SPELL)));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.SPELL_DARK))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelStringSyncer(player, GameModelDataModelTypes.SPELL_DARK, gameModel.GetDataModel<DataModelString>(GameModelDataModelTypes.SPELL_DARK)));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.CAMERA_OFFSET))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelFloatSyncer(player, GameModelDataModelTypes.CAMERA_OFFSET, gameModel.GetDataModel<DataModelFloat>(GameModelDataModelTypes.CAMERA_OFFSET), -1f));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.BRICKS_ZAPPED))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelIntSyncer(player, GameModelDataModelTypes.BRICKS_ZAPPED, gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.BRICKS_ZAPPED)));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.WIZARD_INVINCIBLE))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelBoolSyncer(player, GameModelDataModelTypes.WIZARD_INVINCIBLE, gameModel.GetDataModel<DataModelBool>(GameModelDataModelTypes.WIZARD_INVINCIBLE)));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.TOWER_HEIGHT))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelFloatSyncer(player, GameModelDataModelTypes.TOWER_HEIGHT, gameModel.GetDataModel<DataModelFloat>(GameModelDataModelTypes.TOWER_HEIGHT), 0.2f));
        }

        if (gameModel.ContainsDataModel(GameModelDataModelTypes.BRICK_COUNT))
        {
            _dataModelSyncers.Add(new NetworkGameDataModelIntSyncer(player, GameModelDataModelTypes.BRICK_COUNT, gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.BRICK_COUNT)));
        }
    }

    /// <summary>
    /// Hooks NetManager and player-destroy events and then builds the message helpers. A server
    /// with one player or fewer raises a network error and returns false before any helper exists,
    /// which is why Cleanup checks each helper for null.
    /// </summary>
    private bool _SetupNetworking()
    {
        MonoBehaviourSingleton<NetManager>.instance.disconnect += _HandleNetworkDisconnect;
        MonoBehaviourSingleton<NetManager>.instance.error += _HandleNetworkError;
        MonoBehaviourSingleton<NetManager>.instance.matchmakerError += _HandleMatchMakerError;

        NetPlayer.destroy += _HandlePlayerDestroyed;

        if (NetworkServer.active)
        {
            // A match needs an opponent, so a server left alone treats this as a network error.
            if (NetPlayer.players.Count <= 1)
            {
                _HandleNetworkError();
                return false;
            }
            else
            {
                _SetupServerNetworking();
            }
        }

        _gameModeSetupMessageHelper = new NetworkWriterMessageHelper(112);
        _gameModeSetupMessageHelper.receiveMessage += _HandleGameModeSetupMessageReceived;

        _readyMessageHelper = new NetworkMessageHelper<ReadyMessage>(117, true);
        _readyMessageHelper.receiveMessage += _HandleReadyMessageReceived;

        _gameStateMessageHelper = new ServerClientNetworkMessageHelper<PlayerStringFloatMessage, TimestampedPlayerStringFloatMessage>(101);
        _gameStateMessageHelper.clientReceiveMessage += _HandleClientGameStateMessageReceived;
        _gameStateMessageHelper.serverReceiveMessage += _HandleServerGameStateMessageReceived;

        _gameBaskStateMessageHelper = new NetworkMessageHelper<BaskStateDataMessage>(114, true);
        _gameBaskStateMessageHelper.receiveMessage += _HandleBaskGameStateMessageReceived;

        _gameEndMessageHelper = new NetworkMessageHelper<PlayerFloatMessage>(102, true);
        _gameEndMessageHelper.receiveMessage += _HandleGameEndMessageReceived;

        _gameWonMessageHelper = new NetworkMessageHelper<GameWonMessage>(103, true);
        _gameWonMessageHelper.receiveMessage += _HandleGameWonMessageReceived;

        _gameStateAtTimeMessageHelper = new ServerClientNetworkMessageHelper<FloatMessage, PlayerStringFloatMessage>(111);
        _gameStateAtTimeMessageHelper.clientReceiveMessage += _HandleClientGameStateAtTimeMessageReceived;
        _gameStateAtTimeMessageHelper.serverReceiveMessage += _HandleServerGameStateAtTimeMessageReceived;

        _audioMessageHelper = new NetworkMessageHelper<AudioEffectMessage>(115, false);
        _audioMessageHelper.receiveMessage += _HandleAudioMessageReceived;

        return true;
    }

    /// <summary>
    /// Only the server follows player status changes, which drive setup and the ready broadcast.
    /// </summary>
    private void _SetupServerNetworking()
    {
        foreach (NetPlayer player in NetPlayer.players)
        {
            player.statusChange += _HandlePlayerStatusChanged;
        }
    }

    /// <summary>
    /// Asks every client once per timestamp for its state at that time. Players being destroyed are
    /// not counted, so during a migration with two or more remaining players the request is
    /// skipped. It is also skipped once a winner exists.
    /// </summary>
    private void _RequestStatesAtTime(float timestamp)
    {
        int numPlayers = NetPlayer.players.Count;
        foreach (NetPlayer player in NetPlayer.players)
        {
            if (player.destroying)
            {
                numPlayers--;
            }
        }

        if (_migrationPopup != null && numPlayers > 1)
        {
            return;
        }

        if (_winningControllerIds != null && _winningControllerIds.Length > 0)
        {
            Debug.Log("Winner has been determined, cancelling");
            return;
        }

        // A timestamp already pending is not requested again, so duplicate state messages for the
        // same moment cost nothing.
        if (!_gameStatesAtTime.ContainsKey(timestamp))
        {
            _gameStatesAtTime.Add(timestamp, new Dictionary<AbstractGameController, string>());

            _gameStateAtTimeMessageHelper.SendToClients(new FloatMessage(timestamp));
        }
    }

    /// <summary>
    /// Opens the pause menu for the calling controller when useMenu is set. No controller is
    /// paused: each one gets DisableControl followed directly by ResumeControl.
    /// </summary>
    protected override void _PauseGame(string controllerId, bool useMenu = true)
    {
        _gameInfoPopup.Close();
        if (useMenu)
        {
            List<string> gameControllerIds = new List<string>(_gameControllers.Keys);
            _pauseMenu.Enable(controllerId, gameControllerIds);
        }

        if (_gameControllers != null)
        {
            foreach (AbstractGameController gameController in _gameControllers.Values)
            {
                gameController.DisableControl();
                gameController.ResumeControl();
            }
        }
    }

    /// <summary>
    /// Each non-null connection gets the serialized game-mode setup exactly once.
    /// </summary>
    private void _SendGameSetup(NetworkConnection conn)
    {
        if (conn != null && !_setupConnections.Contains(conn))
        {
            _setupConnections.Add(conn);

            NetworkWriter writer = _gameModeSetupMessageHelper.StartWriter();
            _gameMode.GetSetup(writer);
            _gameModeSetupMessageHelper.SendWriterToConnection(writer, conn);
        }
    }

    protected override string _GetStartState()
    {
        return GameMode.INTRO_MESSAGE;
    }

    /// <summary>
    /// Builds rank and experience data for the current user's local player, updates saved
    /// experience in ranked games (invite mode NONE), and opens the level popup. Only the first
    /// local controller owned by the current user is used; the method returns after it.
    /// </summary>
    private void _ShowEndPopup(bool gameFinished = true)
    {
        bool isCustomRoom = _inviteMode != GameSetupData.InviteMode.NONE;



        IUser user = MonoBehaviourSingleton<UserManager>.instance.currentUser;
        foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
        {
            AbstractGameController gameController = _netPlayerGameControllers[player];

            if (gameController.user == user)
            {
                _CleanupPauseMenu();
                PlayerStats stats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS");
                PlayerRankStruct currentPlayerRank = null;
                int currentExperience = stats.experience;
                List<PlayerRankStruct> allPlayerRanks = new List<PlayerRankStruct>();
                // A quit gives no rank, so -1 marks both rank and experience as absent; custom
                // rooms also earn no experience.
                int rank = gameFinished ? gameController.gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.MATCH_RANK).value : -1;
                currentPlayerRank = new PlayerRankStruct(player, rank, -1);
                currentPlayerRank.experience = (gameFinished && !isCustomRoom) ? Singleton<PlayerLevelManager>.instance.GetExperienceEarned(rank, _gameControllers.Count) : -1;
                allPlayerRanks.Add(currentPlayerRank);



                foreach (NetPlayer otherPlayer in _netPlayerGameControllers.Keys)
                {
                    AbstractGameController otherGameController = _netPlayerGameControllers[otherPlayer];
                    if (gameController != otherGameController)
                    {
                        int otherRank = gameFinished ? otherGameController.gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.MATCH_RANK).value : -1;
                        int otherExperienceEarned = (gameFinished && !isCustomRoom) ? Singleton<PlayerLevelManager>.instance.GetExperienceEarned(otherRank, _gameControllers.Count) : -1;
                        allPlayerRanks.Add(new PlayerRankStruct(otherPlayer, otherRank, otherExperienceEarned));
                    }
                }

                int expChange = -1;


                if (_inviteMode == GameSetupData.InviteMode.NONE)
                {

                    if (gameFinished == true)
                    {
                        expChange = currentPlayerRank.experience;
                        stats.experience += expChange;
                        // The level is recomputed only after a finished game; a quit changes
                        // experience but not the player's level.
                        player.level = Singleton<PlayerLevelManager>.instance.GetLevel(stats.experience);
                    }
                    else
                    {
                        // Quitting a ranked match costs 250 experience, floored at 0 below: a
                        // player with 100 ends at 0, not -150.
                        expChange = -250;
                        stats.experience += expChange;

                    }
                    stats.experience = Mathf.Max(stats.experience, 0);
                    Singleton<SaveDataManager>.instance.SaveUser(user);
                }

                // Created at most once, so a second end trigger (timer, disconnect after win,
                // quit) cannot open a second popup. The close handler picks the next screen: the
                // lobby after a finish, a menu after a quit.
                if (_levelUpdatePopup == null)
                {
                    _levelUpdatePopup = new LevelUpdatePopup(_netplayersAtStartup, currentPlayerRank, allPlayerRanks, expChange, currentExperience, stats.experience, _inviteMode == GameSetupData.InviteMode.NONE);
                    if (gameFinished)
                    {
                        _levelUpdatePopup.close += _HandleLevelUpdatePopupClosed;
                    }
                    else
                    {
                        _levelUpdatePopup.close += _HandleLevelUpdatePopupClosedOnQuit;
                    }

                    _levelUpdatePopup.Open();
                }
                return;
            }
        }
    }

    /// <summary>
    /// Updates local players' Elo once per match and only in ranked play. Each opponent counts as a
    /// win (1), draw (0.5) or loss (0), lower rank being better. For example, rank 1 against ranks
    /// 2 and 2 gives two scores of 1. The new score is floored at 0 and registered on leaderboard
    /// 1.
    /// </summary>
    private void _UpdateEloScore(bool disconnect = false)
    {
        if (_inviteMode != GameSetupData.InviteMode.NONE)
        {
            return;
        }

        if (_eloScoreUpdated)
        {
            return;
        }

        // On a disconnect or quit every local player is forced to rank count+1 and everyone else
        // to rank 1, so the local side is scored as losing to all.
        if (disconnect)
        {
            foreach (NetPlayer player in NetPlayer.players)
            {
                AbstractGameController gameController = _netPlayerGameControllers[player];

                int rank = player.isLocalPlayer ? _gameControllers.Count + 1 : 1;
                gameController.gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.MATCH_RANK).value = rank;
            }
        }

        foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
        {
            AbstractGameController gameController = _netPlayerGameControllers[player];
            int rank = gameController.gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.MATCH_RANK).value;

            List<MatchResultData> matchResults = new List<MatchResultData>();

            foreach (AbstractGameController otherGameController in _gameControllers.Values)
            {
                if (gameController != otherGameController)
                {
                    int otherRank = otherGameController.gameModel.GetDataModel<DataModelInt>(GameModelDataModelTypes.MATCH_RANK).value;
                    // Uses the rating captured in _Init rather than the live player, whose object
                    // may already be gone.
                    int otherEloScore = _gameControllerEloScores[otherGameController];

                    float score = (rank == otherRank) ? 0.5f : ((rank < otherRank) ? 1f : 0f);
                    matchResults.Add(new MatchResultData(otherEloScore, score));
                }
            }

            int newEloScore = Mathf.Max(0, EloUtil.CalculateScore(player.eloScore, matchResults));
            player.eloScore = newEloScore;

            Singleton<LeaderBoardManager>.instance.GetLeaderboard(1).RegisterScore(MonoBehaviourSingleton<UserManager>.instance.currentUser, newEloScore);
        }

        _eloScoreUpdated = true;
    }

    /// <summary>
    /// Nothing to resume because _PauseGame never pauses the controllers.
    /// </summary>
    protected override void _HandleResumeGame()
    {

    }

    protected override void _HandleQuitGame()
    {
        _confirmPopup = new ConfirmPopup(LanguageManager.Gets(CommonLanguageStringKeys.POPUP_QUIT_TITLE), LanguageManager.Gets(CommonLanguageStringKeys.POPUP_QUIT_MESSAGE));
        _confirmPopup.confirm += _HandleQuitConfirmed;
        _confirmPopup.cancel += _HandleQuitCanceled;
        _confirmPopup.Open();
    }

    /// <summary>
    /// Quitting counts as a loss: Elo is updated as a disconnect, time is frozen, and after the
    /// exit transition the game disconnects and shows the end popup as unfinished.
    /// </summary>
    private void _HandleQuitConfirmed(ConfirmPopup popup)
    {
        _CleanupConfirmPopup();

        MonoBehaviourSingleton<AudioManager>.instance.StopMusic();

        _UpdateEloScore(true);

        Time.timeScale = 0f;

        MonoBehaviourSingleton<RumbleManager>.instance.StopAllRumble();

        _ExitGameScreen(_QuitAndDisconnect);
    }

    private void _HandleQuitCanceled(ConfirmPopup popup)
    {
        _CleanupConfirmPopup();
    }

    private void _QuitAndDisconnect()
    {
        _removeNetworkObjectsOnCleanup = true;
        MonoBehaviourSingleton<NetManager>.instance.Disconnect();
        _ShowEndPopup(false);
    }

    /// <summary>
    /// The player-overview action of any controller opens the info popup on a positive value and
    /// closes it on zero. Opening is ignored while time is frozen or a migration popup is up; it
    /// also closes the one-time info button popup.
    /// </summary>
    protected override void _HandleAction(string actionId, float value)
    {
        base._HandleAction(actionId, value);

        foreach (string controllerId in _gameControllers.Keys)
        {
            if (Time.timeScale != 0f && actionId == InputActions.PLAYER_OVERVIEW + controllerId)
            {
                if (value > 0)
                {
                    if (_migrationPopup == null)
                    {
                        if (_gameInfoButtonPopup != null)
                        {
                            _gameInfoButtonPopup.Close();
                        }
                        _gameInfoPopup.Open();
                    }
                }
                else if (value == 0f)
                {
                    _gameInfoPopup.Close();
                }
            }
        }
    }

    /// <summary>
    /// A finished game returns to the online lobby.
    /// </summary>
    private void _HandleLevelUpdatePopupClosed(BasePopup popup)
    {
        _CleanupLevelUpdatePopup();

        MonoBehaviourSingleton<AudioManager>.instance.StopMusic();

        _ExitGameScreen(_GoToLobby);
    }

    /// <summary>
    /// After a quit, invitees go to the main menu and everyone else to game-mode selection.
    /// </summary>
    private void _HandleLevelUpdatePopupClosedOnQuit(BasePopup popup)
    {
        _CleanupLevelUpdatePopup();

        if (_inviteMode == GameSetupData.InviteMode.INVITEE)
        {
            _OnGameQuit(MenuController.MAIN_MENU);
        }
        else
        {
            _OnGameQuit(MenuController.GAME_MODE_SELECT);

        }
    }
    /// <summary>
    /// Client-side start of setup: applies the server's setup to the game mode before _Init, which
    /// then calls gameMode.Setup. It is ignored once initialised, which covers the server receiving
    /// its own setup and any duplicate.
    /// </summary>
    private void _HandleGameModeSetupMessageReceived(NetworkReader reader)
    {
        if (_initialized)
        {
            return;
        }

        _gameMode.SetSetup(reader);

        _Init();
    }

    /// <summary>
    /// Marks all controllers ready only if none reports not ready, then lets _CheckReady try to
    /// mark local players ready.
    /// </summary>
    private void _HandleGameControllerStatusChanged()
    {
        _allGameControllersReady = true;
        foreach (AbstractGameController gameController in _gameControllers.Values)
        {
            if (!gameController.ready)
            {
                _allGameControllersReady = false;
                break;
            }
        }

        if (_allGameControllersReady)
        {
            _CheckReady();
        }
    }

    /// <summary>
    /// Server only, and repeated by Update until the ready message is out. Step one: when every
    /// non-local, non-destroying player is Waiting, _Init runs (once) and each connection gets the
    /// setup. Step two: when every non-destroying player is ready, one ReadyMessage is broadcast.
    /// The check times feed the retry and timeout in Update.
    /// </summary>
    private void _HandlePlayerStatusChanged()
    {
        if (NetworkServer.active)
        {
            if (!_readyMessageSent)
            {
                bool allPlayersReadyToStart = true;

                foreach (NetPlayer netPlayer in NetPlayer.players)
                {
                    List<NetPlayer> localPlayers = new List<NetPlayer>(NetPlayer.GetLocalPlayers());
                    if (!localPlayers.Contains(netPlayer) && !netPlayer.destroying && netPlayer.status != NetPlayer.ReadyStatus.Waiting)
                    {
                        allPlayersReadyToStart = false;
                    }
                }

                if (allPlayersReadyToStart)
                {
                    _Init();

                    foreach (NetPlayer player in NetPlayer.players)
                    {
                        _SendGameSetup(player.connectionToClient);
                    }
                }

                bool allPlayersReady = true;
                foreach (NetPlayer netPlayer in NetPlayer.players)
                {
                    if (!netPlayer.destroying && !netPlayer.ready)
                    {
                        allPlayersReady = false;
                    }
                }

                if (allPlayersReady)
                {
                    _readyMessageHelper.Send(new ReadyMessage());
                    _readyMessageSent = true;
                }
            }

            _lastPlayerStatusChangedCheck = Time.time;
            if (_firstPlayerStatusChangedCheck < 0f)
            {
                _firstPlayerStatusChangedCheck = _lastPlayerStatusChangedCheck;
            }
        }
    }

    /// <summary>
    /// Detaches itself so that only the first ready message starts the game; ready messages after a
    /// migration go to _HandleReadyMessageAfterMigrationReceived.
    /// </summary>
    private void _HandleReadyMessageReceived(MessageBase msg)
    {
        _readyMessageHelper.receiveMessage -= _HandleReadyMessageReceived;

        _gamePlaying = true;
        base.StartGame();
    }

    /// <summary>
    /// Controllers bound to a local player never change state directly here: BASK is broadcast as
    /// bask data and every other state goes to the server, with the message kept for resending
    /// after migration. Requests from remote players' controllers are dropped. Controllers whose
    /// player has left change state locally.
    /// </summary>
    protected override void _HandleStateRequested(AbstractGameController gameController, string state, object data)
    {
        if (_gameControllerNetPlayers.ContainsKey(gameController))
        {
            NetPlayer player = _gameControllerNetPlayers[gameController];

            if (player.isLocalPlayer)
            {
                if (state == GameMode.BASK_MESSAGE)
                {
                    BaskStateData baskData = (BaskStateData)data;
                    Debug.Log("_gameBaskStateMessageHelper.Send from _HandleStateRequested");
                    BaskStateDataMessage msg = new BaskStateDataMessage(baskData.towerValues, baskData.winningControllerIds, false);
                    msg.player = player;
                    _gameBaskStateMessageHelper.Send(msg);
                }
                else
                {
                    TimestampedPlayerStringFloatMessage msg = new TimestampedPlayerStringFloatMessage();
                    msg.player = player;
                    msg.timestamp = gameController.GetCurrentStateTimestamp();
                    msg.stringValue = state;
                    // Non-float data is not sent; floatValue keeps its default.
                    if (data is float)
                    {
                        msg.floatValue = (float)data;
                    }

                    if (!_lastSentLocalGameStateRequestMessage.ContainsKey(player))
                    {
                        _lastSentLocalGameStateRequestMessage.Add(player, msg);
                    }
                    else
                    {
                        _lastSentLocalGameStateRequestMessage[player] = msg;
                    }

                    Debug.Log("_gameStateMessageHelper.SendToServer " + msg.player.id + " " + state);
                    _gameStateMessageHelper.SendToServer(msg);
                }
            }
        }
        else
        {
            gameController.stateMachine.ChangeState(state, data);
        }
    }

    /// <summary>
    /// Applies a relayed state to the named player's controller. A finish or finish-requested state
    /// is ignored if that controller is already in BASK or ROOF, so a late finish cannot pull it
    /// back. A relayed BASK is also given to every controller that no longer has a player.
    /// </summary>
    private void _HandleClientGameStateMessageReceived(MessageBase msg)
    {
        PlayerStringFloatMessage playerMsg = (PlayerStringFloatMessage)msg;
        uint playerNetId = playerMsg.playerNetId;
        string state = playerMsg.stringValue;
        float data = playerMsg.floatValue;

        Debug.Log("_HandleClientGameStateMessageReceived: " + NetPlayer.GetPlayerIdByNetId(playerNetId) + " " + state);
        AbstractGameController gameController = _gameControllers[NetPlayer.GetPlayerIdByNetId(playerNetId)];

        string currentState = gameController.stateMachine.state;

        if ((state != GameMode.FINISH_MESSAGE && state != GameMode.FINISH_REQUESTED_MESSAGE) || (currentState != GameMode.BASK_MESSAGE && currentState != GameMode.ROOF_MESSAGE))
        {
            gameController.stateMachine.ChangeState(state, data);
        }
        else
        {
            Debug.Log("State change rules not met, ignoring...");
        }

        if (state == GameMode.BASK_MESSAGE && _gameControllerNetPlayers.Count != _gameControllers.Count)
        {
            List<AbstractGameController> missingGameControllers = new List<AbstractGameController>();
            foreach (AbstractGameController othergameController in _gameControllers.Values)
            {
                // The flag stays true only when the controller is not found among the player-bound
                // controllers, meaning its player has left.
                bool containsRemotePlayerGameController = true;

                foreach (AbstractGameController remotePlayerGameController in _netPlayerGameControllers.Values)
                {
                    if (remotePlayerGameController == othergameController)
                    {
                        containsRemotePlayerGameController = false;
                        break;
                    }
                }

                if (containsRemotePlayerGameController)
                {
                    missingGameControllers.Add(othergameController);
                }
            }

            foreach (AbstractGameController missingGameController in missingGameControllers)
            {
                missingGameController.stateMachine.ChangeState(state, data);
            }
        }
    }

    /// <summary>
    /// The server relays the state to every client without the timestamp, then asks all clients for
    /// their states at the sender's timestamp so the game mode can compare them.
    /// </summary>
    private void _HandleServerGameStateMessageReceived(MessageBase msg)
    {
        TimestampedPlayerStringFloatMessage playerMsg = (TimestampedPlayerStringFloatMessage)msg;
        NetPlayer player = playerMsg.player;
        string state = playerMsg.stringValue;
        float data = playerMsg.floatValue;
        float timestamp = playerMsg.timestamp;

        Debug.Log("_HandleServerGameStateMessageReceived: " + player.id + " " + state);
        _gameStateMessageHelper.SendToClients(new PlayerStringFloatMessage(player, state, data));

        _RequestStatesAtTime(timestamp);
    }

    /// <summary>
    /// In puzzle mode only the sending player's controller enters BASK; in other modes every
    /// controller does. Local controllers update their stats from the tower values and winners
    /// before the state change. In puzzle mode a message whose sender is gone is logged and
    /// ignored.
    /// </summary>
    private void _HandleBaskGameStateMessageReceived(MessageBase msg)
    {
        BaskStateDataMessage baskMsg = (BaskStateDataMessage)msg;
        BaskStateData data = new BaskStateData(baskMsg.towerValues, baskMsg.winningControllerIds);

        if (_gameMode is PuzzleGameMode)
        {
            string playerId = NetPlayer.GetPlayerIdByNetId(baskMsg.playerNetId);
            if (!string.IsNullOrEmpty(playerId))
            {
                AbstractGameController gameController = _gameControllers[playerId];
                if (gameController is LocalGameController)
                {
                    ((LocalGameController)gameController).UpdateStats(data.towerValues, data.winningControllerIds);
                }

                gameController.stateMachine.ChangeState(GameMode.BASK_MESSAGE, data);
            }
            else
            {
                Debug.LogWarning("Received BaskGameStateMessage with no longer existing originating player, ignoring...");
            }
        }
        else
        {
            foreach (AbstractGameController gameController in _gameControllers.Values)
            {
                if (gameController is LocalGameController)
                {
                    ((LocalGameController)gameController).UpdateStats(data.towerValues, data.winningControllerIds);
                }

                gameController.stateMachine.ChangeState(GameMode.BASK_MESSAGE, data);
            }
        }
    }

    /// <summary>
    /// Empty on purpose in this controller: game endings flow through _HandleGameEnded and the end
    /// message instead.
    /// </summary>
    protected override void _HandleGameEndRequest(string id, float towerValue)
    {

    }

    /// <summary>
    /// A controller still bound to a player announces its end to everyone, and each receiver
    /// applies it in _HandleGameEndMessageReceived. A controller whose player left is ended
    /// locally.
    /// </summary>
    protected override void _HandleGameEnded(string id, float towerValue)
    {
        Debug.Log("_HandleGameEnded: " + id);
        AbstractGameController gameController = _gameControllers[id];
        if (_gameControllerNetPlayers.ContainsKey(gameController))
        {
            PlayerFloatMessage msg = new PlayerFloatMessage();
            msg.player = _gameControllerNetPlayers[gameController];
            msg.value = towerValue;
            _gameEndMessageHelper.Send(msg);
        }
        else
        {
            base._HandleGameEnded(id, towerValue);
        }
    }

    /// <summary>
    /// Resolves the sender's controller through its net id and applies the end with the reported
    /// tower value.
    /// </summary>
    private void _HandleGameEndMessageReceived(MessageBase msg)
    {
        PlayerFloatMessage playerMsg = (PlayerFloatMessage)msg;
        uint playerNetId = playerMsg.playerNetId;
        float value = playerMsg.value;

        AbstractGameController gameController = _gameControllers[NetPlayer.GetPlayerIdByNetId(playerNetId)];

        base._HandleGameEnded(gameController.id, value);
    }

    /// <summary>
    /// Empty on purpose; wins are announced from _HandleGameWon.
    /// </summary>
    protected override void _HandleGameModeEndRequest(string[] ids, float[] towerValues)
    {

    }
    /// <summary>
    /// Broadcasts the win instead of applying it; the base handler runs when the message is
    /// received.
    /// </summary>
    protected override void _HandleGameWon(string[] ids, float[] towerValues, List<MatchRankData> matchRanks, bool defaultWin)
    {
        Debug.Log("_HandleGameWon: " + ids + " " + towerValues + " defaultWin? " + (defaultWin ? "true" : "false"));
        GameWonMessage msg = new GameWonMessage(towerValues, ids, matchRanks, defaultWin);
        _gameWonMessageHelper.Send(msg);
    }

    /// <summary>
    /// Applies the broadcast win, disables pausing, marks the game won so that a later disconnect
    /// goes straight to the end popup, and updates Elo.
    /// </summary>
    private void _HandleGameWonMessageReceived(MessageBase msg)
    {
        GameWonMessage gameWonMsg = (GameWonMessage)msg;

        _gameMode.PreGameModeEnd();
        base._HandleGameWon(gameWonMsg.winningControllerIds, gameWonMsg.towerValues, gameWonMsg.matchRanks, gameWonMsg.defaultWin);
        _DisablePause();
        _gameWon = true;

        _UpdateEloScore();
    }

    /// <summary>
    /// Client answer to a state-at-time request: one reply per local player, with the timestamp
    /// echoed in floatValue so the server can match it.
    /// </summary>
    private void _HandleClientGameStateAtTimeMessageReceived(MessageBase serverMessage)
    {
        FloatMessage floatMsg = (FloatMessage)serverMessage;
        float timestamp = floatMsg.value;

        foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
        {
            string state = _netPlayerGameControllers[player].GetStateAtTime(timestamp);
            _gameStateAtTimeMessageHelper.SendToServer(new PlayerStringFloatMessage(player, state, timestamp));
        }
    }

    /// <summary>
    /// Records the first reply per controller for a timestamp and ignores duplicates. It expects
    /// the timestamp entry that _RequestStatesAtTime created.
    /// </summary>
    private void _HandleServerGameStateAtTimeMessageReceived(MessageBase clientMessage)
    {
        PlayerStringFloatMessage playerMsg = (PlayerStringFloatMessage)clientMessage;
        uint playerNetId = playerMsg.playerNetId;
        float timestamp = playerMsg.floatValue;
        string state = playerMsg.stringValue;

        AbstractGameController gameController = _gameControllers[NetPlayer.GetPlayerIdByNetId(playerNetId)];

        if (!_gameStatesAtTime[timestamp].ContainsKey(gameController))
        {
            _gameStatesAtTime[timestamp].Add(gameController, state);

            _CheckGameStatesAtTime();
        }
    }

    /// <summary>
    /// Handles timestamps strictly in ascending order: with 4.0 holding 2 of 3 replies and 5.0
    /// holding 3 of 3, nothing runs until 4.0 is complete, and then both run in turn. Completeness
    /// is compared to the current net player count, which drops when players leave, hence &gt;=.
    /// </summary>
    private void _CheckGameStatesAtTime()
    {
        List<float> sortedKeys = new List<float>();
        List<float> sortedCompleteKeys = new List<float>();
        foreach (float timestamp in _gameStatesAtTime.Keys)
        {
            sortedKeys.Add(timestamp);

            if (_gameStatesAtTime[timestamp].Count >= _netPlayerGameControllers.Count)
            {
                sortedCompleteKeys.Add(timestamp);
            }
        }

        if (sortedCompleteKeys.Count > 0)
        {
            sortedKeys.Sort();
            sortedCompleteKeys.Sort();

            if (sortedKeys[0] == sortedCompleteKeys[0])
            {
                _HandleGameStatesAtTime(sortedCompleteKeys[0]);
            }
        }
    }

    /// <summary>
    /// Passes the collected states to the game mode, discards the timestamp and checks whether the
    /// next one is now complete.
    /// </summary>
    private void _HandleGameStatesAtTime(float timestamp)
    {
        string debugMessage = "States at " + timestamp + " for each player: ";
        foreach (AbstractGameController gameController in _gameStatesAtTime[timestamp].Keys)
        {
            debugMessage += "\n" + gameController.id + ": " + _gameStatesAtTime[timestamp][gameController];
        }
        Debug.Log(debugMessage);

        _gameMode.HandleGameStates(_gameStatesAtTime[timestamp]);

        _gameStatesAtTime.Remove(timestamp);

        _CheckGameStatesAtTime();
    }

    /// <summary>
    /// Every local sound effect is forwarded to the other players through the audio helper.
    /// </summary>
    private void _HandlePlaySfx(string audioName, float volume, float delay, float pitch)
    {
        AudioEffectMessage msg = new AudioEffectMessage(audioName, volume, delay, pitch);
        _audioMessageHelper.Send(msg);
    }

    /// <summary>
    /// Plays a received effect; the two false flags are passed to AudioManager as given.
    /// </summary>
    private void _HandleAudioMessageReceived(MessageBase msg)
    {
        AudioEffectMessage audioMsg = (AudioEffectMessage)msg;
        MonoBehaviourSingleton<AudioManager>.instance.PlaySfx(audioMsg.audioName, audioMsg.volume, audioMsg.delay, audioMsg.pitch, false, false);
    }

    /// <summary>
    /// Detaches a leaving player's controller from the player maps, which from then on are driven
    /// locally. Its game ends at its current tower height unless a winner exists, and its wizard is
    /// deactivated. On the server a non-puzzle ROOF player is also dropped from the winners, and
    /// the states at the current timestamp are requested again.
    /// </summary>
    private void _HandlePlayerDestroyed(NetPlayer player)
    {
        player.statusChange -= _HandlePlayerStatusChanged;

        if (_netPlayerGameControllers != null && _netPlayerGameControllers.ContainsKey(player))
        {
            AbstractGameController gameController = _netPlayerGameControllers[player];
            _netPlayerGameControllers.Remove(player);
            _gameControllerNetPlayers.Remove(gameController);

            float tower = gameController.gameModel.GetDataModel<DataModelFloat>(GameModelDataModelTypes.TOWER_HEIGHT).value;
            if (_winningControllerIds == null || _winningControllerIds.Length <= 0)
            {
                _gameMode.GameEnd(gameController.id, tower, false);
            }

            gameController.wizard.active = false;
            // Puzzle games move a departing ROOF player straight to BASK with the current winners
            // so the result is not held up.
            if (gameController.stateMachine.state == GameMode.ROOF_MESSAGE && _gameMode is PuzzleGameMode)
            {
                // If the destroyed player was in ROOF state in a puzzle game, 
                // move it to BASK state to immediately determine the winner
                Debug.Log("Immediately forwarding destroyed player to bask state");
                gameController.stateMachine.ChangeState(GameMode.BASK_MESSAGE, new BaskStateData(_towerValues, _winningControllerIds));
            }

            if (NetworkServer.active)
            {
                if (gameController.stateMachine.state == GameMode.ROOF_MESSAGE && _gameMode is PuzzleGameMode == false)
                {
                    // The leaving player's id and its tower value are removed at the same index so
                    // the two arrays stay aligned; an empty winner list triggers a bask broadcast
                    // with the flag set.
                    List<string> winningControllerIds = new List<string>(_winningControllerIds);
                    List<float> towerValues = new List<float>(_towerValues);
                    if (winningControllerIds.Contains(gameController.id))
                    {
                        int index = winningControllerIds.IndexOf(gameController.id);
                        winningControllerIds.RemoveAt(index);
                        towerValues.RemoveAt(index);
                    }
                    _winningControllerIds = winningControllerIds.ToArray();
                    _towerValues = towerValues.ToArray();

                    if (_winningControllerIds.Length == 0)
                    {
                        Debug.Log("_gameBaskStateMessageHelper.Send from _HandlePlayerDestroyed");
                        BaskStateDataMessage msg = new BaskStateDataMessage(_towerValues, _winningControllerIds, true);
                        msg.player = player;
                        _gameBaskStateMessageHelper.Send(msg);
                    }
                }

                // The timestamp comes from the first remaining local player in the map and stays 0
                // if none remains.
                float timestamp = 0f;
                foreach (NetPlayer remainingLocalPlayer in _netPlayerGameControllers.Keys)
                {
                    if (remainingLocalPlayer.isLocalPlayer)
                    {
                        timestamp = _netPlayerGameControllers[remainingLocalPlayer].currentTimestamp;
                        break;
                    }
                }

                // If we already logged states for this timestamp, clear them since the old result might have been incorrect
                // This can happen if the player that dropped was in ROOF state but the state change to BASK was not synced for this timestamp yet
                if (_gameStatesAtTime.ContainsKey(timestamp))
                {
                    _gameStatesAtTime.Remove(timestamp);
                }

                // If the local role is server, request the remaining clients to let us know at which states they are at a specific timestamp
                _RequestStatesAtTime(timestamp);
            }
        }

        // Check if all remaining players are correctly identified as local or remote players
        if (NetworkServer.active)
        {
            _HandlePlayerStatusChanged();
        }
    }

    /// <summary>
    /// Detaches and drops the one-shot timer, freezes time and shows the finished end popup.
    /// </summary>
    private void _HandleFinishedTimerCompleted(Timer timer)
    {
        _finishedTimer.complete -= _HandleFinishedTimerCompleted;
        _finishedTimer = null;

        Time.timeScale = 0f;
        _ShowEndPopup();
    }

    /// <summary>
    /// The server, or a client in intro or countdown, treats a disconnect as a fatal error. After a
    /// win it shows the end popup. Otherwise it pauses everything and starts host migration: it
    /// records the start, disables input, drops running countdowns, opens the migration popup and
    /// rewires handlers.
    /// </summary>
    private void _HandleNetworkDisconnect()
    {
        if (NetworkServer.active)
        {
            Debug.Log("Treating disconnect as network error since we are the original server");
            _HandleNetworkError();
            return;
        }

        string state = _gameMode.stateMachine.state;
        Debug.Log(state);
        if (string.IsNullOrEmpty(state) || state == GameMode.INTRO_MESSAGE || state == GameMode.COUNTDOWN_MESSAGE)
        {
            Debug.Log("Treating disconnect as network error because of potential host migration edge cases!");
            _HandleNetworkError();
            return;
        }

        if (_gameControllers != null)
        {
            foreach (AbstractGameController gameController in _gameControllers.Values)
            {
                gameController.Pause();
            }
        }

        Time.timeScale = 0f;

        if (_gameWon)
        {
            _removeNetworkObjectsOnCleanup = true;
            MonoBehaviourSingleton<NetManager>.instance.Disconnect();

            _ShowEndPopup();
        }
        else
        {
            _hostMigrationStartedAt = Time.realtimeSinceStartup;

            _firstPlayerStatusChangedCheck = -1f;

            Singleton<InputActionManager>.instance.inputEnabled = false;

            CountDownEffect[] countDownEffects = _countDownEffects.ToArray();
            foreach (CountDownEffect effect in countDownEffects)
            {
                effect.finish -= _HandleMigratedCountDownFinish;
                effect.Cleanup();
                _countDownEffects.Remove(effect);
            }



            // Removing each handler before adding it keeps repeated migrations from attaching it
            // twice.
            _readyMessageHelper.receiveMessage -= _HandleReadyMessageAfterMigrationReceived;

            MonoBehaviourSingleton<NetManager>.instance.migrateAsHost -= _HandleMigratedAsHost;
            MonoBehaviourSingleton<NetManager>.instance.migrateAsClient -= _HandleMigratedAsClient;

            _pauseMenu.Disable();

            _CleanupConfirmPopup();

            if (_migrationPopup == null)
            {
                _migrationPopup = new HostMigrationPopup();
            }
            _migrationPopup.minTimeVisible += _HandleMigrationPopupMinTimeVisible;
            _migrationPopup.Open();

            if (_gameInfoPopup != null)
            {
                _gameInfoPopup.Close();
            }

            _readyMessageHelper.receiveMessage += _HandleReadyMessageAfterMigrationReceived;

            MonoBehaviourSingleton<NetManager>.instance.migrateAsHost += _HandleMigratedAsHost;
            MonoBehaviourSingleton<NetManager>.instance.migrateAsClient += _HandleMigratedAsClient;
            // Until the post-migration countdown finishes, a further disconnect is treated as an
            // error rather than starting another migration.
            MonoBehaviourSingleton<NetManager>.instance.disconnect -= _HandleNetworkDisconnect;
            MonoBehaviourSingleton<NetManager>.instance.disconnect += _HandleNetworkError;

            MonoBehaviourSingleton<NetManager>.instance.StartHostMigration();
        }
    }

    /// <summary>
    /// Local players become ready only when the popup's minimum time has passed and the migration
    /// has completed. This handler and the two migrate handlers each check the other condition, so
    /// whichever happens last marks the players ready.
    /// </summary>
    private void _HandleMigrationPopupMinTimeVisible()
    {
        _migrationPopup.minTimeVisible -= _HandleMigrationPopupMinTimeVisible;

        if (MonoBehaviourSingleton<NetManager>.instance.migrated)
        {
            _SetAllLocalPlayersReady();
        }
    }

    /// <summary>
    /// As new host this client starts following player status, and remote players are reset to None
    /// so they must report again. A client never sets _readyMessageSent, so the Update retry loop
    /// now drives the new ready broadcast.
    /// </summary>
    private void _HandleMigratedAsHost()
    {
        MonoBehaviourSingleton<NetManager>.instance.migrateAsHost -= _HandleMigratedAsHost;
        MonoBehaviourSingleton<NetManager>.instance.migrateAsClient -= _HandleMigratedAsClient;

        _SetupServerNetworking();

        foreach (NetPlayer player in NetPlayer.players)
        {
            if (!player.isLocalPlayer)
            {
                player.status = NetPlayer.ReadyStatus.None;
            }
        }

        if (_migrationPopup.minTimeVisiblePassed)
        {
            _SetAllLocalPlayersReady();
        }
    }

    private void _HandleMigratedAsClient()
    {
        MonoBehaviourSingleton<NetManager>.instance.migrateAsHost -= _HandleMigratedAsHost;
        MonoBehaviourSingleton<NetManager>.instance.migrateAsClient -= _HandleMigratedAsClient;

        if (_migrationPopup.minTimeVisiblePassed)
        {
            _SetAllLocalPlayersReady();
        }
    }

    /// <summary>
    /// Setting Ready on local players is what the new host's status check waits for.
    /// </summary>
    private void _SetAllLocalPlayersReady()
    {
        foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
        {
            player.status = NetPlayer.ReadyStatus.Ready;
        }
    }

    /// <summary>
    /// The new host's ready message ends the timeout. Each local player resends its last state
    /// request, or builds one from its current state, so the new server has every player's latest
    /// state; the popup then closes.
    /// </summary>
    private void _HandleReadyMessageAfterMigrationReceived(MessageBase msg)
    {
        _readyMessageHelper.receiveMessage -= _HandleReadyMessageAfterMigrationReceived;

        _hostMigrationStartedAt = float.MaxValue;

        foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
        {
            AbstractGameController gameController = _netPlayerGameControllers[player];

            if (!_lastSentLocalGameStateRequestMessage.ContainsKey(player))
            {
                TimestampedPlayerStringFloatMessage lastMsg = new TimestampedPlayerStringFloatMessage();
                lastMsg.player = player;
                lastMsg.timestamp = gameController.GetCurrentStateTimestamp();
                lastMsg.stringValue = gameController.stateMachine.state;
                _lastSentLocalGameStateRequestMessage[player] = lastMsg;
            }

            _gameStateMessageHelper.SendToServer(_lastSentLocalGameStateRequestMessage[player]);
        }

        _migrationPopup.close += _HandleMigrationPopupClosed;
        _migrationPopup.Close();
    }

    /// <summary>
    /// After migration the server asks for states at the current timestamp. Then orphaned objects
    /// are cleaned up, local world objects respawned, input layers restored, and one countdown
    /// started per local player.
    /// </summary>
    private void _HandleMigrationPopupClosed(BasePopup obj)
    {
        _migrationPopup.close -= _HandleMigrationPopupClosed;
        _migrationPopup.minTimeVisible -= _HandleMigrationPopupMinTimeVisible;
        _migrationPopup.Cleanup();
        _migrationPopup = null;

        if (NetworkServer.active)
        {
            float timestamp = 0f;
            foreach (NetPlayer remainingLocalPlayer in _netPlayerGameControllers.Keys)
            {
                if (remainingLocalPlayer.isLocalPlayer)
                {
                    timestamp = _netPlayerGameControllers[remainingLocalPlayer].currentTimestamp;
                    break;
                }
            }

            _RequestStatesAtTime(timestamp);
        }

        MonoBehaviourSingleton<NetManager>.instance.CleanupOrphanedObjects();

        foreach (NetPlayer player in NetPlayer.GetLocalPlayers())
        {
            AbstractGameController gameController = _netPlayerGameControllers[player];
            gameController.RespawnCurrentWorldObjects();

            gameController.SetInputActionLayer(Singleton<InputActionManager>.instance.inputLayer);

            CountDownEffect countDownEffect = new CountDownEffect(MonoBehaviourSingleton<UserManager>.instance.GetUserByControllerId(gameController.id), false, true, true);
            InjectionUtil.InjectEffect(gameController, countDownEffect);
            countDownEffect.finish += _HandleMigratedCountDownFinish;
            _effectRunner.AddEffect(countDownEffect);

            _countDownEffects.Add(countDownEffect);
        }
    }

    /// <summary>
    /// Restores normal disconnect handling, input and time, resumes all controllers and re-sends
    /// every synced data model. With two local players it runs twice; removing before adding keeps
    /// the disconnect handler single.
    /// </summary>
    private void _HandleMigratedCountDownFinish(AbstractEffect effect)
    {
        effect.finish -= _HandleMigratedCountDownFinish;
        _countDownEffects.Remove((CountDownEffect)effect);

        MonoBehaviourSingleton<NetManager>.instance.disconnect -= _HandleNetworkError;
        MonoBehaviourSingleton<NetManager>.instance.disconnect += _HandleNetworkDisconnect;

        Singleton<InputActionManager>.instance.inputEnabled = true;

        if (_gameControllers != null)
        {
            foreach (AbstractGameController gameController in _gameControllers.Values)
            {
                gameController.Resume();
            }
        }

        foreach (AbstractNetworkGameDataModelSyncer syncer in _dataModelSyncers)
        {
            syncer.Sync();
        }

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Runs at most once while its popup exists. It disconnects, freezes time, scores an ongoing
    /// game as a loss and re-enables input, which a migration may have disabled, so the popup can
    /// be closed.
    /// </summary>
    private void _HandleNetworkError()
    {
        if (_networkErrorPopup != null)
        {
            // This method can be invoked multiple times if multiple errors/disconnects occur concurrently
            // To prevent multiple popups from showing up simultaneously, ignore any duplicate invocations
            return;
        }

        _removeNetworkObjectsOnCleanup = true;
        MonoBehaviourSingleton<NetManager>.instance.Disconnect();

        Time.timeScale = 0f;

        if (_gamePlaying)
        {
            _UpdateEloScore(true);
        }

        Singleton<InputActionManager>.instance.inputEnabled = true;

        _networkErrorPopup = new MessagePopup(LanguageManager.Gets(CommonLanguageStringKeys.POPUP_NETWORK_ERROR_TITLE), LanguageManager.Gets(CommonLanguageStringKeys.POPUP_NETWORK_ERROR_MESSAGE), false);
        _networkErrorPopup.close += _HandleMessageClose;
        _networkErrorPopup.Open();
    }

    /// <summary>
    /// Matchmaker errors only count as network errors when no connection is available.
    /// </summary>
    private void _HandleMatchMakerError()
    {
        if (!MonoBehaviourSingleton<NetManager>.instance.connectionAvailable)
        {
            _HandleNetworkError();
        }
    }

    /// <summary>
    /// Closing the error popup leaves the game screen through _DisconnectAndExit.
    /// </summary>
    private void _HandleMessageClose(BasePopup popup)
    {
        _CleanupNetworkErrorPopup();
        MonoBehaviourSingleton<AudioManager>.instance.StopMusic();
        _ExitGameScreen(_DisconnectAndExit);
    }

    /// <summary>
    /// Restores time frozen by the error, then sends invitees to the main menu and everyone else to
    /// the online lobby.
    /// </summary>
    private void _DisconnectAndExit()
    {
        Time.timeScale = 1f;
        _removeNetworkObjectsOnCleanup = true;
        MonoBehaviourSingleton<NetManager>.instance.Disconnect();

        if (_inviteMode == GameSetupData.InviteMode.INVITEE)
        {
            _OnGameQuit(MenuController.MAIN_MENU);
        }
        else
        {
            _GoToLobby();
        }
    }

    private void _GoToLobby()
    {
        _OnGameQuit(MenuController.ONLINE_LOBBY);
    }

    private void _HandleGameInfoButtonPopupClose(BasePopup obj)
    {
        _CleanupGameInfoButtonPopup();
    }

    /// <summary>
    /// Requires every player in NetPlayer.players to be ready, including players being destroyed,
    /// which the server's status check skips.
    /// </summary>
    protected override bool _GetReady()
    {
        bool ready = true;

        foreach (NetPlayer player in NetPlayer.players)
        {
            if (!player.ready)
            {
                ready = false;
            }
        }

        return ready;
    }
}
