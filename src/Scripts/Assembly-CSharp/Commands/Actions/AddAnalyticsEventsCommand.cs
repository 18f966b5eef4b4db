/*
 * Registers analytics events with the shared analytics manager, each guarded by an all-of compound
 * condition built over the current user's game stats or the saved player stats. The constructor
 * captures those sources. Execute only builds conditions and events; an event's data is assembled
 * later, when its condition raises success. Constant labels are wrapped in string data models so
 * they fit the data-model label slots. Some reported text is renamed through lookup tables: one
 * for wizard ids, and one for single-player levels that _GetSpLevelMapping builds lazily.
 */
using System.Collections.Generic;

public class AddAnalyticsEventsCommand : AbstractCommand
{
	private PlayerStats _playerStats;
	private GameStats _gameStats;
	private IUser _user;
	/// <summary>
	/// Cache filled on the first _GetSpLevelMapping call and reused by the later single-player
	/// events in the same Execute.
	/// </summary>
	private Dictionary<string, string> _spLevelMapping;

	private struct Actions
	{
		public const string OPENED = "OPENED";
		public const string SELECT = "SELECT";
		public const string STARTED = "STARTED";
		public const string MANUAL_DISCONNECT = "MANUAL_DISCONNECT";
		public const string WON = "WON";
		public const string LOST = "LOST";
		public const string ENDED = "ENDED";
		public const string CREATED = "CREATED";
		public const string JOINED = "JOINED";
		public const string TIMED_OUT = "TIMED_OUT";
		public const string FULL = "FULL";
	}

	private struct Category
	{
		public const string APPLICATION = "APPLICATION";
		public const string ONLINE = "ONLINE";
		public const string MATCHING = "MATCHING";
		public const string LOCAL_MULTIPLAYER = "LOCAL_MULTIPLAYER";
		public const string SINGLEPLAYER = "SINGLEPLAYER";
		public const string LEADERBOARD = "LEADERBOARD";
		public const string WIZARD = "WIZARD";
	}

	/// <summary>
	/// The wizard names here are the values of wizardModelMapping; ELO_SCORE, ELO_SCORE_DELTA and
	/// ALL are wrapped as data models in Execute.
	/// </summary>
	private struct Labels
	{
		public const string DEFAULT = "DEFAULT";
		public const string WITCH = "WITCH";
		public const string PIGGY = "PIGGY";
		public const string GIPSY = "GIPSY";
		public const string PLATYPUS = "PLATYPUS";
		public const string TOUCAN = "TOUCAN";
		public const string TANUKI = "TANUKI";
		public const string FISH = "FISH";
		public const string ELO_SCORE = "ELO_SCORE";
		public const string ELO_SCORE_DELTA = "ELO_SCORE_DELTA";
		public const string ALL = "ALL";
	}

	/// <summary>
	/// Reads the current user and the save model stored under key PS once; every condition and
	/// event in Execute is built from these two sources.
	/// </summary>
	public AddAnalyticsEventsCommand(): base(null, null)
	{
		_user = MonoBehaviourSingleton<UserManager>.instance.currentUser;
		_playerStats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS");
		_gameStats = _user.gameStats;
	}

	public override void Execute()
	{
		// Keys are wizard ids as text, because the wizard events turn their id model into a string
		// before the lookup. For example, id 2 becomes "2" and is reported as PIGGY, while an
		// unmapped id such as 9 passes through as "9".
		Dictionary<string, string> wizardModelMapping = new Dictionary<string, string>()
		{
			{0.ToString(), Labels.DEFAULT},
			{1.ToString(), Labels.WITCH},
			{2.ToString(), Labels.PIGGY},
			{3.ToString(), Labels.GIPSY},
			{4.ToString(), Labels.PLATYPUS},
			{5.ToString(), Labels.TOUCAN},
			{6.ToString(), Labels.TANUKI},
			{7.ToString(), Labels.FISH}
		};

		// multiplayer online game has started for host
		AllCompoundCondition multiplayerOnlineStart = new AllCompoundCondition(true);
		multiplayerOnlineStart.AddCompareCondition
		(
			new CompareConditionString
			(
				_gameStats.levelType,
				"MULTIPLAYER_ONLINE"
			)
		);
		multiplayerOnlineStart.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.isHost,
				true
			)
		);
		// The online start event needs more than one player, so a host alone in a session does not
		// trigger it.
		multiplayerOnlineStart.AddCompareCondition
		(
			new CompareConditionInt
			(
				_gameStats.numPlayers,
				1,
				ComparisonType.GREATER_THAN,
				ValueDirection.ASCENDING
			)
		);
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerOnlineStart,
				Category.ONLINE,
				_gameStats.levelId,
				_gameStats.numPlayers
			)
		);

		// multiplayer online game disconnected manually for host
		AllCompoundCondition multiplayerManualDisconnect = new AllCompoundCondition(true);
		multiplayerManualDisconnect.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.gameQuit,
				true
			)
		);
		multiplayerManualDisconnect.AddCompareCondition
		(
			new CompareConditionString
			(
				_gameStats.levelType,
				"MULTIPLAYER_ONLINE"
			)
		);
		// The string action overload is used here, so the label is the host flag converted to text
		// (True or False).
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerManualDisconnect,
				Category.ONLINE,
				Actions.MANUAL_DISCONNECT,
				_gameStats.isHost
			)
		);

        // labels wrapped as data models
        DataModelString eloScore = new DataModelString()
        {
            value = Labels.ELO_SCORE
        };
        DataModelString eloScoreDelta = new DataModelString()
        {
            value = Labels.ELO_SCORE_DELTA
        };
        DataModelString all = new DataModelString()
        {
            value = Labels.ALL
        };

		// multiplayer online, created game
		AllCompoundCondition multiplayerCreatedSuccess = new AllCompoundCondition(true);
		multiplayerCreatedSuccess.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.sessionCreated,
				true
			)
		);
		// The label is the fixed ELO_SCORE text and the value is the ELO score converted to an int
		// when the event fires.
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerCreatedSuccess,
				Category.MATCHING,
				Actions.CREATED,
				eloScore,
				_gameStats.eloScore
			)
		);

		// multiplayer online, joined game
		AllCompoundCondition multiplayerJoinedSuccess = new AllCompoundCondition(true);
		multiplayerJoinedSuccess.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.sessionJoined,
				true
			)
		);
		// The label comes from the ELO score bracket model and the value from the ELO delta, both
		// read at trigger time.
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerJoinedSuccess,
				Category.MATCHING,
				Actions.JOINED,
				_gameStats.eloScoreBracket,
				_gameStats.eloScoreDelta
			)
		);

		// multiplayer online, timed out search
		AllCompoundCondition multiplayerEloTimedOut = new AllCompoundCondition(true);
		multiplayerEloTimedOut.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.sessionTimedOut,
				true
			)
		);
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerEloTimedOut,
				Category.MATCHING,
				Actions.TIMED_OUT,
				_gameStats.levelId,
				_gameStats.eloScore
			)
		);

		// multiplayer online, timed out search
		AllCompoundCondition multiplayerEloDeltaTimedOut = new AllCompoundCondition(true);
		// This condition repeats the previous timeout check, so a single timeout is registered
		// twice: once labelled with the level id and once under the fixed ALL label.
		multiplayerEloDeltaTimedOut.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.sessionTimedOut,
				true
			)
		);
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerEloDeltaTimedOut,
				Category.MATCHING,
				Actions.TIMED_OUT,
				all,
				_gameStats.eloScore
			)
		);

		// multiplayer online game has started after match became full
		AllCompoundCondition multiplayerOnlineFull = new AllCompoundCondition(true);
		multiplayerOnlineFull.AddCompareCondition
		(
			new CompareConditionString
			(
				_gameStats.levelType,
				"MULTIPLAYER_ONLINE"
			)
		);
		multiplayerOnlineFull.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.isHost,
				true
			)
		);
		// Together with host and online checks, session start reports FULL with the ELO delta as
		// value.
		multiplayerOnlineFull.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.sessionStarted,
				true
			)
		);
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerOnlineFull,
				Category.MATCHING,
				Actions.FULL,
				eloScoreDelta,
				_gameStats.eloScoreDelta
			)
		);

		// multiplayer online, full match
		AllCompoundCondition multiplayerMatchFull = new AllCompoundCondition(true);
		multiplayerMatchFull.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.sessionFull,
				true
			)
		);
		// A full session reports the level id as label and the number of join attempts as value.
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerMatchFull,
				Category.MATCHING,
				Actions.FULL,
				_gameStats.levelId,
				_gameStats.sessionJoinTryCount
			)
		);

		// multiplayer offline game has started
		AllCompoundCondition multiplayerOfflineStart = new AllCompoundCondition(true);
		multiplayerOfflineStart.AddCompareCondition
		(
			new CompareConditionString
			(
				_gameStats.levelType,
				"MULTIPLAYER_LOCAL"
			)
		);
		multiplayerOfflineStart.AddCompareCondition
		(
			new CompareConditionInt
			(
				_gameStats.numPlayers,
				1,
				ComparisonType.GREATER_THAN,
				ValueDirection.ASCENDING
			)
		);
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				multiplayerOfflineStart,
				Category.LOCAL_MULTIPLAYER,
				_gameStats.levelId,
				_gameStats.numPlayers
			)
		);

		// wizard selection
		foreach (DataModelInt dataModelInt in ChosenWizardModels.chosenWizardModels)
		{
			AllCompoundCondition wizardSelectCondition = new AllCompoundCondition(true);
			// A value of -1 means no wizard is chosen in that slot; each chosen model gets its own
			// condition and SELECT event.
			wizardSelectCondition.AddCompareCondition
			(
				new CompareConditionInt
				(
					dataModelInt,
					-1,
					ComparisonType.NOT_EQUAL,
					ValueDirection.FREE
				)
			);
			MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
			(
				new AnalyticsEvent
				(
					wizardSelectCondition,
					Category.WIZARD,
					Actions.SELECT,
					dataModelInt,
					null,
					false,
					wizardModelMapping
				)
			);
		}

		// single player started
		AllCompoundCondition singlePlayerStart = new AllCompoundCondition(true);
		// Only the two STARTED events set alwaysDispatchStatus, and they set it on both the
		// compound and its inner level type condition.
		singlePlayerStart.alwaysDispatchStatus = true;
		AbstractCondition singlePlayerStartLevelType = new CompareConditionString
		(
			_gameStats.levelType,
			"SINGLE_PLAYER"
		);
		singlePlayerStartLevelType.alwaysDispatchStatus = true;
		singlePlayerStart.AddCompareCondition(singlePlayerStartLevelType);
        DataModelString actionStarted = new DataModelString()
        {
            value = Actions.STARTED
        };
		// The cached single-player mapping is passed so that a game mode id can be reported under
		// its LEVEL_world_mode name.
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				singlePlayerStart,
				Category.SINGLEPLAYER,
				_gameStats.levelId,
				actionStarted,
				null,
				false,
				_GetSpLevelMapping()
			)
		);

		// single player won
		AllCompoundCondition singlePlayerWin = new AllCompoundCondition(true);
		singlePlayerWin.AddCompareCondition
		(
			new CompareConditionString
			(
				_gameStats.levelType,
				"SINGLE_PLAYER"
			)
		);
		singlePlayerWin.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.levelWon,
				true
			)
		);
        DataModelString actionWon = new DataModelString()
        {
            value = Actions.WON
        };
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				singlePlayerWin,
				Category.SINGLEPLAYER,
				_gameStats.levelId,
				actionWon,
				null,
				false,
				_GetSpLevelMapping()
			)
		);

		// single player lost
		AllCompoundCondition singlePlayerLose = new AllCompoundCondition(true);
		singlePlayerLose.AddCompareCondition
		(
			new CompareConditionString
			(
				_gameStats.levelType,
				"SINGLE_PLAYER"
				)
		);
		singlePlayerLose.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.levelComplete,
				true
			)
		);
		// A loss needs the level to be complete and not won, so leaving an unfinished level does
		// not report LOST.
		singlePlayerLose.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.levelWon,
				false
			)
		);
		DataModelString actionLost = new DataModelString()
		{
			value = Actions.LOST
		};
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				singlePlayerLose,
				Category.SINGLEPLAYER,
				_gameStats.levelId,
				actionLost,
				null,
				false,
				_GetSpLevelMapping()
			)
		);

		// wizard selection
		AllCompoundCondition chosenWizardIdSelected = new AllCompoundCondition(true);
		// This is the same not -1 check as the wizard loop, but it reads the chosen wizard id kept
		// in the saved player stats.
		chosenWizardIdSelected.AddCompareCondition
		(
			new CompareConditionInt
			(
				_playerStats.chosenWizardId,
				-1,
				ComparisonType.NOT_EQUAL,
				ValueDirection.FREE
			)
		);
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				chosenWizardIdSelected,
				Category.WIZARD,
				Actions.SELECT,
				_playerStats.chosenWizardId,
				null,
				false,
				wizardModelMapping
			)
		);

		// single player leaderboard started
		AllCompoundCondition singlePlayerLeaderboardStart = new AllCompoundCondition(true);
		singlePlayerLeaderboardStart.alwaysDispatchStatus = true;
		AbstractCondition singlePlayerLeaderboardLevelType = new CompareConditionString
		(
			_gameStats.levelType,
			"SINGLE_PLAYER_LEADERBOARD"
		);
		singlePlayerLeaderboardLevelType.alwaysDispatchStatus = true;
		singlePlayerLeaderboardStart.AddCompareCondition(singlePlayerLeaderboardLevelType);
        DataModelString actionLeaderboardStarted = new DataModelString()
        {
            value = Actions.STARTED
        };
		// No mapping is given here, so the leaderboard start reports the raw level id.
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				singlePlayerLeaderboardStart,
				Category.LEADERBOARD,
				_gameStats.levelId,
				actionLeaderboardStarted
			)
		);

		// single player leaderboard ended
		AllCompoundCondition singlePlayerLeaderboardEnd = new AllCompoundCondition(true);
		singlePlayerLeaderboardEnd.AddCompareCondition
		(
			new CompareConditionString
			(
				_gameStats.levelType,
				"SINGLE_PLAYER_LEADERBOARD"
			)
		);
		singlePlayerLeaderboardEnd.AddCompareCondition
		(
			new CompareConditionBool
			(
				_gameStats.levelComplete,
				true
			)
		);
        DataModelString actionLeaderboardEnded = new DataModelString()
        {
            value = Actions.ENDED
        };
		// The leaderboard end uses the brick count as its value.
		MonoBehaviourSingleton<AnalyticsManager>.instance.AddEvent
		(
			new AnalyticsEvent
			(
				singlePlayerLeaderboardEnd,
				Category.LEADERBOARD,
				_gameStats.levelId,
				actionLeaderboardEnded,
				_gameStats.brickCount
			)
		);
	}

	/// <summary>
	/// Builds the single-player level name table once and returns the cached dictionary afterwards.
	/// </summary>
	private Dictionary<string, string> _GetSpLevelMapping()
	{
		if (_spLevelMapping == null)
		{
			_spLevelMapping = new Dictionary<string, string>();
			GameTypeModel gameTypeModel = Singleton<GameTypeAndModeManager>.instance.GetSelectModelById<GameTypeModel>("sp");
			
			int worldIndex = 1;
			// World and game mode numbers are 1-based and follow list order; a world with no modes
			// still uses up a world number.
			foreach (WorldModel worldModel in gameTypeModel.worlds)
			{
				int gameModeIndex = 1;
				foreach (GameModeModel gameModeModel in worldModel.gameModes)
				{
					// The post-increment gives the first mode number 1, so the second world's
					// third mode maps to LEVEL_2_3. A game mode id that appears twice makes
					// Dictionary.Add throw an ArgumentException.
					_spLevelMapping.Add(gameModeModel.id, "LEVEL_" + worldIndex + "_" + gameModeIndex++);
				}
				worldIndex++;
			}
		}
		return _spLevelMapping;
	}
}

/// <summary>
/// hasValue tells an actual value of 0 apart from an event that has no value.
/// </summary>
public class AnalyticsData
{
	public string category;
	public string action;
	public string label;
	public int value;
	public bool hasValue;
    public bool checkAllUsers;
}
