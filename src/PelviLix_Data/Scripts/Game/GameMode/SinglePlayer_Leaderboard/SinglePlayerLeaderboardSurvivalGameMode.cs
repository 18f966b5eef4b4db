/*
 * Runs a single-player leaderboard survival mode in which health starts at the configured lives.
 * Each player's game model gains bricks-used, health, highscore and invincibility models, and the
 * matching controllers are injected into that player's game controller. Every player also gets an
 * end condition that triggers when health falls to zero or below. The score is the brick count of
 * the first game controller. SetHighscore must be called before _FillGameModel for the HIGHSCORE
 * model to show the stored value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SinglePlayerLeaderboardSurvivalGameMode : AbstractSinglePlayerGameMode
{
	/// <summary>
	/// Subtracted from the visible screen width when computing the first game's view width.
	/// </summary>
	private const int _WORLD_MARGIN = 8;
	/// <summary>
	/// Becomes both the starting and the maximum value of each player's HEALTH model.
	/// </summary>
	public int lives;
	public int totalBricks;
	private SinglePlayerLeaderboardSurvivalGameModePlayController _gameModePlayController;
	private List<HealthController> _healthControllers;
	private float _highscore;
	private List<BricksUsedController> _bricksUsedControllers;
	private Dictionary<string, AbstractCondition> _brickCountConditions = new Dictionary<string, AbstractCondition>();
	private Dictionary<string, AbstractCondition> _healthConditions = new Dictionary<string, AbstractCondition>();
	public SinglePlayerLeaderboardSurvivalGameMode()
	{
		this._healthControllers = new List<HealthController>();
		this._bricksUsedControllers = new List<BricksUsedController>();
	}
	protected override void _Init()
	{
		base._Init();
	}
	protected override void _InitStateControllers()
	{
		base._InitStateControllers();
		this.AddStateController("INTRO", new SinglePlayerLeaderboardSurvivalGameModeIntroController());
		this.AddStateController("COUNTDOWN", new SurvivalModeCountdownController());
		// The same health controller list is passed in; _FillGameModel adds one controller per
		// player to it.
		this._gameModePlayController = new SinglePlayerLeaderboardSurvivalGameModePlayController(this._timeModel, this._highestTowerModel, this._lowestTowerModel, this._healthControllers);
		this._gameModePlayController.countDownComplete += new Action<AbstractGameController>(this._HandleCountDownCompleted);
		this.AddStateController("PLAY", this._gameModePlayController);
	}
	protected override void _Cleanup()
	{
		// The injected bricks-used controllers are cleaned up after the base cleanup.
		base._Cleanup();
		if (this._bricksUsedControllers != null)
		{
			foreach (BricksUsedController current in this._bricksUsedControllers)
			{
				current.Cleanup();
			}
		}
		if (this._gameModePlayController != null)
		{
			this._gameModePlayController.countDownComplete -= new Action<AbstractGameController>(this._HandleCountDownCompleted);
		}
	}
	public override void AddEffectTriggerListeners(AbstractGameController gameController)
	{
		base.AddEffectTriggerListeners(gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener("BRICK_LOST", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener("LIFE_LOST", gameController);
	}
	public void SetHighscore(float highscore)
	{
		this._highscore = highscore;
	}
	/// <summary>
	/// Needs at least one game controller; the integer brick count is returned as a float.
	/// </summary>
	public float GetScore()
	{
		return (float)this._gameControllers[0].gameModel.GetDataModel<DataModelInt>("BRICK_COUNT").value;
	}
	public override GamePositionStruct GetGamePosition(int gameIndex, int gameCount)
	{
		// The first game is centred horizontally. For example, a ratio of 0.8 gives x = 0.1 and a
		// width of 0.8 at full height; the view width is (visible width − 8) × 0.8.
		if (gameIndex == 0)
		{
			float x = (1f - GamePositionHelper.VISIBLE_SCREEN_RATIO) / 2f;
			float y = 0f;
			float x2 = GamePositionHelper.VISIBLE_SCREEN_RATIO;
			float y2 = 1f;
			Rect viewPort = new Rect(new Vector2(x, y), new Vector2(x2, y2));
			Vector3 gamePosition = Vector3.zero;
			float gameViewWidth = (GamePositionHelper.SCREEN_WIDTH_VISIBLE - 8f) * GamePositionHelper.VISIBLE_SCREEN_RATIO;
			return GamePositionHelper.ModifyGamePositionForRatio(new GamePositionStruct
			{
				viewPort = viewPort,
				gamePosition = gamePosition,
				gameViewWidth = gameViewWidth
			});
		}
		// All other games use the helper's default layout.
		return GamePositionHelper.GetGamePosition(gameIndex, gameCount);
	}
	protected override void _SetCustomGameStateControllers(AbstractGameController gameController)
	{
		Dictionary<string, AbstractStateController> dictionary = new Dictionary<string, AbstractStateController>();
		dictionary.Add("GAME", new SinglePlayerLeaderboardGamePlayController());
		dictionary.Add("ROOF", new LocalRoofController("ROOF_02", false));
		// Builds a fresh set of state controllers for each player.
		dictionary.Add("BASK", new SinglePlayerLeaderboardBaskController(false));
		gameController.customStateControllers = dictionary;
	}
	protected override TowerPartRemoveChecker _CreateTowerPartRemoveChecker(GameModel gameModel)
	{
		float gapBottom = 0f;
		return new TowerPartRemoveCheckerSurvival(gapBottom);
	}
	protected override void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
	{
		// A controller with the id "NONE" gets no HUD.
		if (gameController.id != "NONE")
		{
			AbstractHUD hud = new SurvivalLeaderboardHUD(gameModel, viewPort);
			gameController.SetHud(hud);
		}
	}
	protected override AbstractWizardHUD _CreateEnemyWizardHUD(AbstractGameController playerGameController)
	{
		// Gives the wizard HUD its own clone of the player's brick picker, so the player's picker
		// is not handed over.
		return new SurvivalWizardHUD(playerGameController.brickPicker.Clone(), playerGameController.gameModel);
	}
	protected override void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
	{
		base._FillGameModel(gameModel, gameController);
		DataModelInt dataModelInt = new DataModelInt(false);
		dataModelInt.value = 0;
		// Bricks used starts at 0 and has a minimum of 0.
		dataModelInt.minValue = 0;
		gameModel.AddDataModel("BRICKS_USED", dataModelInt);
		BricksUsedController controller = new BricksUsedController(dataModelInt);
		gameController.Inject(controller);
		this._bricksUsedControllers.Add(controller);
		DataModelInt dataModelInt2 = new DataModelInt(false);
		dataModelInt2.value = this.lives;
		// With lives = 3, health starts at 3 and is bounded to the range 0–3.
		dataModelInt2.maxValue = this.lives;
		dataModelInt2.minValue = 0;
		gameModel.AddDataModel("HEALTH", dataModelInt2);
		DataModelInt dataModelInt3 = new DataModelInt(false);
		dataModelInt3.value = (int)this._highscore;
		gameModel.AddDataModel("HIGHSCORE", dataModelInt3);
		DataModelBool dataModel = new DataModelBool(false);
		gameModel.AddDataModel("WIZARD_INVINCIBLE", dataModel);
		GameStats gameStats = null;
		// gameStats stays null when the controller has no user, and the health controller is built
		// with that null.
		if (gameController.user != null)
		{
			gameStats = gameController.user.gameStats;
		}
		HealthController controller2 = new HealthController(dataModelInt2, dataModel, gameStats);
		gameController.Inject(controller2);
		this._healthControllers.Add(controller2);
		// Triggers when health drops to 0 or below while descending; the per-id entry lets
		// _GetIdByCondition find the player.
		CompareConditionInt condition = new CompareConditionInt(dataModelInt2, 0, ComparisonType.LESS_THAN_OR_EQUAL, ValueDirection.DESCENDING);
		this._SetGameModeEndCondition(condition);
		this._healthConditions.Add(gameController.id, condition);
	}
	/// <summary>
	/// Searches brick-count conditions, then the base end conditions, then health conditions; it
	/// returns null rather than calling the base when nothing matches.
	/// </summary>
	protected override string _GetIdByCondition(AbstractCondition condition)
	{
		foreach (string current in this._brickCountConditions.Keys)
		{
			if (this._brickCountConditions[current] == condition)
			{
				return current;
			}
		}
		foreach (string current2 in this._gameEndConditions.Keys)
		{
			if (this._gameEndConditions[current2] == condition)
			{
				return current2;
			}
		}
		foreach (string current3 in this._healthConditions.Keys)
		{
			if (this._healthConditions[current3] == condition)
			{
				return current3;
			}
		}
		return null;
	}
	protected override BrickGuide _CreateBrickGuide(GameModel gameModel)
	{
		// minBottom lets the guide reach 12.5 units below zero.
		return new BrickGuide(new Color(1f, 0.8666667f, 1f, 0.5f))
		{
			minBottom = -12.5f
		};
	}
}
