/*
 * Runs a multiplayer mode with a configured target height in which the winners are the active
 * players holding the highest brick count. _Init builds the data models that every player shares
 * and, when a positive time is set, an end condition that fires once the elapsed-time model
 * reaches it. _InitStateControllers wires the mode-level states: explanation, intro, countdown and
 * play. Three routes can end the mode: per-player state changes, the timed end condition and the
 * countdown events. Each route reaches _GetWinners, which also stores the top count in the shared
 * most-bricks model. Setup serialisation adds only the target height to the base data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class PuzzleGameMode : AbstractMultiPlayerGameMode
{
	/// <summary>
	/// Same factor as the literal in ModifyHorizontalMoveLimit.
	/// </summary>
	private const float _ZOOM_AMOUNT = 1.2f;
	/// <summary>
	/// Same value as the literal passed to the tower-part remove checker.
	/// </summary>
	private const float _REMOVE_BRICK_ABOVE_CAMERA_OFFSET = 4f;
	/// <summary>
	/// This same list instance is handed to the play controller in _InitStateControllers.
	/// </summary>
	private List<HealthController> _healthControllers;
	private MultiPlayerPuzzleGameModePlayController _gameModePlayController;
	/// <summary>
	/// Each of these models is one instance per mode; _FillGameModel adds the same object to every
	/// player's game model, so a change is seen by all of them.
	/// </summary>
	protected DataModelFloat _widestTowerModel;
	protected DataModelFloat _targetHeightModel;
	protected DataModelFloat _progressModel;
	protected DataModelFloat _timeModel;
	protected DataModelInt _mostBricksModel;
	/// <summary>
	/// Lives, time, target height and start spell are read inside this class only, so callers can
	/// set them but not read them back.
	/// </summary>
	public int lives
	{
		private get;
		set;
	}
	/// <summary>
	/// Defaults to -1 in the constructor, which keeps _Init from installing a time limit.
	/// </summary>
	public float time
	{
		private get;
		set;
	}
	/// <summary>
	/// Read by _Init and _CreateGamePlayRule, so it must be set, directly or through SetSetup,
	/// before those run.
	/// </summary>
	public float targetHeight
	{
		private get;
		set;
	}
	/// <summary>
	/// Copied into each player's SPELL model in _FillGameModel.
	/// </summary>
	public string startSpell
	{
		private get;
		set;
	}
	public PuzzleGameMode()
	{
		this.time = -1f;
		this._allowWizardMoveDownInBask = false;
		this._healthControllers = new List<HealthController>();
	}
	/// <summary>
	/// The limit model is referenced only by the condition, so later changes to time do not move
	/// the limit.
	/// </summary>
	protected override void _Init()
	{
		base._Init();
		this._targetHeightModel = new DataModelFloat(false);
		this._targetHeightModel.value = this.targetHeight;
		this._widestTowerModel = new DataModelFloat(false);
		this._widestTowerModel.value = 0f;
		this._mostBricksModel = new DataModelInt(false);
		this._mostBricksModel.value = 0;
		this._timeModel = new DataModelFloat(false);
		this._timeModel.value = 0f;
		this._progressModel = new DataModelFloat(false);
		this._progressModel.value = 0f;
		DataModelFloat dataModelFloat = new DataModelFloat(false);
		dataModelFloat.value = this.time;
		// For example, time = 90 installs a condition that becomes true once _timeModel reaches
		// 90; zero or a negative time leaves the mode without a time limit.
		if (this.time > 0f)
		{
			CompareConditionFloat condition = new CompareConditionFloat(this._timeModel, dataModelFloat, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.FREE);
			this._SetGameModeEndCondition(condition);
		}
	}
	public override void Setup()
	{
		base.Setup();
	}
	protected override void _InitStateControllers()
	{
		base._InitStateControllers();
		// The play controller is built first so its countdown events can be subscribed before it
		// is registered as the PLAY state.
		this._gameModePlayController = new MultiPlayerPuzzleGameModePlayController(this.time, this._timeModel, this._progressModel, this._widestTowerModel, this._highestTowerModel, this._lowestTowerModel, this._dropSpeedController, this._healthControllers);
		this._gameModePlayController.countDownComplete += new Action<AbstractGameController>(this._HandleCountDownComplete);
		this._gameModePlayController.countDownStarted += new Action<AbstractGameController>(this._HandleCountDownStarted);
		// Uses "INTRO" as the next state, so here the explanation leads into the intro rather than
		// the base class's "COUNTDOWN".
		this.AddStateController("EXPLANATION", new GameModeExplanationController(this._explanationId, this._showControls, "INTRO", this.skipExplanation));
		this.AddStateController("INTRO", new MultiPlayerPuzzleGameModeIntroController(this.skipIntroduction));
		this.AddStateController("COUNTDOWN", new PuzzleGameModeCountdownController());
		this.AddStateController("PLAY", this._gameModePlayController);
	}
	/// <summary>
	/// C# delegate removal matches on method and target, so these new delegates remove the
	/// subscriptions made in _InitStateControllers and _AddGameController before the base cleanup
	/// runs.
	/// </summary>
	protected override void _Cleanup()
	{
		if (this._gameModePlayController != null)
		{
			this._gameModePlayController.countDownComplete -= new Action<AbstractGameController>(this._HandleCountDownComplete);
			this._gameModePlayController.countDownStarted -= new Action<AbstractGameController>(this._HandleCountDownStarted);
		}
		if (this._gameControllers != null)
		{
			foreach (AbstractGameController current in this._gameControllers)
			{
				current.stateChange -= new Action<string, string>(this._HandleGameControllerStateChanged);
			}
		}
		base._Cleanup();
	}
	/// <summary>
	/// Writes the base data first, then one float; SetSetup must read in the same order.
	/// </summary>
	public override void GetSetup(NetworkWriter writer)
	{
		base.GetSetup(writer);
		writer.Write(this.targetHeight);
	}
	public override void SetSetup(NetworkReader reader)
	{
		base.SetSetup(reader);
		this.targetHeight = reader.ReadSingle();
	}
	/// <summary>
	/// Widens horizontal movement by 20%, e.g. a limit of 10 becomes 12.
	/// </summary>
	public override float ModifyHorizontalMoveLimit(float limit)
	{
		return limit * 1.2f;
	}
	/// <summary>
	/// Does not call the base; it only subscribes so that a player reaching FINISH can end the
	/// whole mode.
	/// </summary>
	protected override void _AddGameController(AbstractGameController gameController)
	{
		gameController.stateChange += new Action<string, string>(this._HandleGameControllerStateChanged);
	}
	protected override void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
	{
		// The base call adds the SPELL model that is filled below, so it must run first.
		base._FillGameModel(gameModel, gameController);
		// Tower width and bricks zapped are fresh per player; widest tower, most bricks and target
		// height are the shared instances.
		TowerWidthModel towerWidthModel = new TowerWidthModel();
		gameModel.AddDataModel("TOWER_WIDTH", towerWidthModel);
		gameModel.AddDataModel("WIDEST_TOWER", this._widestTowerModel);
		DataModelInt value = new DataModelInt(false);
		gameModel.AddDataModel("BRICKS_ZAPPED", value);
		gameModel.AddDataModel("MOST_BRICKS", this._mostBricksModel);
		gameModel.GetDataModel<DataModelString>("SPELL").value = this.startSpell;
		gameModel.AddDataModel("TARGET_HEIGHT", this._targetHeightModel);
	}
	public override void AddEffectTriggerListeners(AbstractGameController gameController)
	{
		base.AddEffectTriggerListeners(gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener("BRICK_LOST_PUZZLE", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener("BRICK_LOST_MP_PUZZLE", gameController);
	}
	protected override void _SetCustomGameStateControllers(AbstractGameController gameController)
	{
		Dictionary<string, AbstractStateController> dictionary = new Dictionary<string, AbstractStateController>();
		// One finish controller instance serves both FINISH and WIN_REQUESTED.
		GameFinishController value = new GameFinishController(false, true, true);
		dictionary.Add("FINISH", value);
		dictionary.Add("WIN_REQUESTED", value);
		dictionary.Add("ROOF", new PuzzleRoofController());
		dictionary.Add("BASK", new PuzzleGameBaskController());
		dictionary.Add("GAME", new PuzzleLocalGamePlayController());
		gameController.customStateControllers = dictionary;
	}
	protected override void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
	{
		AbstractHUD hud = new SurvivalHUD(gameModel, viewPort, gameController.id);
		gameController.SetHud(hud);
	}
	protected override BrickGuide _CreateBrickGuide(GameModel gameModel)
	{
		return new BrickGuide(new Color(1f, 0.92156863f, 0.7411765f, 0.8f))
		{
			minBottom = -this._floorFactory.height,
			cameraOffsetModel = gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET")
		};
	}
	protected override TowerPartRemoveChecker _CreateTowerPartRemoveChecker(GameModel gameModel)
	{
		float extraHeightAboveCamera = 4f;
		return new TowerPartRemoveOutsideCameraWithOffsetChecker(extraHeightAboveCamera);
	}
	protected override AbstractTowerCamera _CreateTowerCamera(GameModel gameModel)
	{
		AbstractTowerCamera result = new WidthTowerCamera();
		return result;
	}
	protected override AbstractGamePlayRule _CreateGamePlayRule()
	{
		return new MaximumHeightGamePlayRule(this.targetHeight);
	}
	protected override string _GetWizardHeightModelName()
	{
		return "TARGET_HEIGHT";
	}
	/// <summary>
	/// Only non-natural ends update the match rank through the base; natural ends leave it
	/// unchanged here.
	/// </summary>
	protected override void _UpdateMatchRankOnEnd(string id, bool natural)
	{
		if (!natural)
		{
			base._UpdateMatchRankOnEnd(id, natural);
		}
	}
	/// <summary>
	/// Players whose wizard is inactive are skipped, and ties share the win. For example, counts
	/// A=5, B=7, C=7 build the list [A], then [B], then [B, C], and most bricks becomes 7. With no
	/// active player, the list is empty and the model is set to -1.
	/// </summary>
	private string[] _GetWinners()
	{
		List<string> list = new List<string>();
		int num = -1;
		foreach (string current in this._gameModels.Keys)
		{
			AbstractGameController gameControllerById = this._GetGameControllerById(current);
			if (gameControllerById.wizard.active)
			{
				GameModel gameModel = this._gameModels[current];
				int value = gameModel.GetDataModel<DataModelInt>("BRICK_COUNT").value;
				if (value > num)
				{
					list.Clear();
					num = value;
					list.Add(current);
				}
				else if (value == num)
				{
					list.Add(current);
				}
			}
		}
		this._mostBricksModel.value = num;
		return list.ToArray();
	}
	/// <summary>
	/// Sorts the reported states into finished-or-won and finish-requested groups.
	/// </summary>
	protected override void _HandleGameStates(Dictionary<AbstractGameController, string> gameStates)
	{
		List<AbstractGameController> list = new List<AbstractGameController>();
		List<AbstractGameController> list2 = new List<AbstractGameController>();
		foreach (AbstractGameController current in gameStates.Keys)
		{
			string key = gameStates[current];
			if (key == "FINISH" || key == "WIN_REQUESTED")
			{
				list.Add(current);
			}
			else if (key == "FINISH_REQUESTED")
			{
				list2.Add(current);
			}
		}
		foreach (AbstractGameController current2 in list2)
		{
			string state = current2.stateMachine.state;
			// A finish request ends a player's game naturally unless that player is already in
			// FINISH, BASK or ROOF.
			if (state != "FINISH" && state != "BASK" && state != "ROOF")
			{
				this._OnGameEnd(current2.id, true);
			}
		}
		// The mode ends only when every reported controller is in FINISH or WIN_REQUESTED; an
		// empty dictionary also meets this, since 0 equals 0.
		if (list.Count == gameStates.Count)
		{
			this._gameModeEnded = true;
			this._OnGameModeEnd(this._GetWinners(), false);
		}
	}
	/// <summary>
	/// The ids argument is not used; the result holds one brick count per game model, in the
	/// dictionary's value order.
	/// </summary>
	protected override float[] _GetTowerValues(string[] ids)
	{
		float[] array = new float[this._gameModels.Values.Count];
		int num = 0;
		foreach (GameModel current in this._gameModels.Values)
		{
			float value = (float)current.GetDataModel<DataModelInt>("BRICK_COUNT").value;
			array[num] = value;
			num++;
		}
		return array;
	}
	protected override void _HandleGameModeEndConditionSuccess(AbstractCondition condition)
	{
		// Queues every player for an end request before requesting the mode end with the current
		// winners.
		foreach (AbstractGameController current in this._gameControllers)
		{
			this._gameControllersToEndRequest.Add(current.id);
		}
		this._gameModeEnded = true;
		this._OnGameModeEndRequest(this._GetWinners());
	}
	/// <summary>
	/// A finished countdown ends only the player whose countdown it was.
	/// </summary>
	private void _HandleCountDownComplete(AbstractGameController gameController)
	{
		this._OnGameEndRequest(gameController.id);
	}
	/// <summary>
	/// After any transition into FINISH, checks every controller; the mode-end request is sent only
	/// when all of them report finished.
	/// </summary>
	private void _HandleGameControllerStateChanged(string stateName, string prevStateName)
	{
		if (stateName == "FINISH")
		{
			bool flag = true;
			foreach (AbstractGameController current in this._gameControllers)
			{
				if (!current.finished)
				{
					flag = false;
				}
			}
			if (flag)
			{
				this._gameModeEnded = true;
				this._OnGameModeEndRequest(this._GetWinners());
			}
		}
	}
}
