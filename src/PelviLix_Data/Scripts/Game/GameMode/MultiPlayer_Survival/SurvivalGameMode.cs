using System;
using System.Collections.Generic;
using UnityEngine;

public class SurvivalGameMode : AbstractMultiPlayerGameMode
{
	private const float _REMOVE_BRICK_GAP_BOTTOM = 0f;
	private MultiPlayerSurvivalGameModePlayController _gameModePlayController;
	private List<HealthController> _healthControllers;
	private List<BricksUsedController> _bricksUsedControllers;
	private List<BricksLeftController> _bricksLeftControllers;
	public int lives
	{
		private get;
		set;
	}
	public int totalBricks
	{
		private get;
		set;
	}
	public SurvivalGameMode()
	{
		this._healthControllers = new List<HealthController>();
		this._bricksUsedControllers = new List<BricksUsedController>();
		this._bricksLeftControllers = new List<BricksLeftController>();
	}
	protected override void _Init()
	{
		base._Init();
		this._endCondition = new LastCompoundCondition(false);
		this._SetGameModeEndCondition(this._endCondition);
	}
	protected override void _InitStateControllers()
	{
		base._InitStateControllers();
		this._gameModePlayController = new MultiPlayerSurvivalGameModePlayController(this.totalBricks, this._highestTowerModel, this._lowestTowerModel, this._dropSpeedController, this._healthControllers);
		this._gameModePlayController.countDownComplete += new Action<AbstractGameController>(this._HandleCountDownComplete);
		this._gameModePlayController.countDownStarted += new Action<AbstractGameController>(this._HandleCountDownStarted);
		this._gameModePlayController.countDownAborted += new Action<AbstractGameController>(this._HandleCountDownAborted);
		this.AddStateController("EXPLANATION", new GameModeExplanationController(this._explanationId, this._showControls, "INTRO", this.skipExplanation));
		this.AddStateController("INTRO", new MultiPlayerSurvivalGameModeIntroController(this.skipIntroduction));
		this.AddStateController("COUNTDOWN", new SurvivalModeCountdownController());
		this.AddStateController("PLAY", this._gameModePlayController);
	}
	protected override void _Cleanup()
	{
		base._Cleanup();
		if (this._gameModePlayController != null)
		{
			this._gameModePlayController.countDownComplete -= new Action<AbstractGameController>(this._HandleCountDownComplete);
			this._gameModePlayController.countDownStarted -= new Action<AbstractGameController>(this._HandleCountDownStarted);
			this._gameModePlayController.countDownAborted -= new Action<AbstractGameController>(this._HandleCountDownAborted);
		}
		foreach (HealthController current in this._healthControllers)
		{
			current.Cleanup();
		}
		foreach (BricksUsedController current2 in this._bricksUsedControllers)
		{
			current2.Cleanup();
		}
		foreach (BricksLeftController current3 in this._bricksLeftControllers)
		{
			current3.Cleanup();
		}
	}
	public override void AddEffectTriggerListeners(AbstractGameController gameController)
	{
		base.AddEffectTriggerListeners(gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener("BRICK_LOST", gameController);
		Singleton<EffectTriggerManager>.instance.AddTriggerListener("LIFE_LOST", gameController);
	}
	protected override void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
	{
		base._FillGameModel(gameModel, gameController);
		DataModelInt dataModelInt = new DataModelInt(false);
		dataModelInt.value = this.lives;
		dataModelInt.maxValue = this.lives;
		dataModelInt.minValue = 0;
		gameModel.AddDataModel("HEALTH", dataModelInt);
		DataModelBool dataModel = new DataModelBool(false);
		gameModel.AddDataModel("WIZARD_INVINCIBLE", dataModel);
		GameStats gameStats = null;
		if (gameController.user != null)
		{
			gameStats = gameController.user.gameStats;
		}
		HealthController healthController = new HealthController(dataModelInt, dataModel, gameStats);
		gameController.Inject(healthController);
		this._healthControllers.Add(healthController);
		// a player without lives is out; the last one left wins
		CompareConditionInt condition = new CompareConditionInt(dataModelInt, 0, ComparisonType.LESS_THAN_OR_EQUAL, ValueDirection.DESCENDING);
		this._SetEndCondition(gameController, condition);
		this._endCondition.AddCompareCondition(condition);
		gameModel.AddDataModel("BRICKS_SPAWNED", new BricksSpawnedModel());
		DataModelInt dataModelInt2 = new DataModelInt(false);
		dataModelInt2.value = 0;
		dataModelInt2.minValue = 0;
		gameModel.AddDataModel("BRICKS_USED", dataModelInt2);
		BricksUsedController bricksUsedController = new BricksUsedController(dataModelInt2);
		gameController.Inject(bricksUsedController);
		this._bricksUsedControllers.Add(bricksUsedController);
		DataModelInt dataModelInt3 = new DataModelInt(false);
		dataModelInt3.value = this.totalBricks;
		dataModelInt3.maxValue = this.totalBricks;
		dataModelInt3.minValue = 0;
		gameModel.AddDataModel("BRICK_LEFT", dataModelInt3);
		BricksLeftController bricksLeftController = new BricksLeftController(dataModelInt3);
		gameController.Inject(bricksLeftController);
		this._bricksLeftControllers.Add(bricksLeftController);
	}
	protected override void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
	{
		AbstractHUD hud = new SurvivalHUD(gameModel, viewPort, gameController.id);
		gameController.SetHud(hud);
	}
	protected override BrickGuide _CreateBrickGuide(GameModel gameModel)
	{
		return new BrickGuide(new Color(1f, 0.8666667f, 1f, 0.5f))
		{
			minBottom = -12.5f
		};
	}
	protected override TowerPartRemoveChecker _CreateTowerPartRemoveChecker(GameModel gameModel)
	{
		return new TowerPartRemoveCheckerSurvival(_REMOVE_BRICK_GAP_BOTTOM);
	}
	protected override void _HandleGameStates(Dictionary<AbstractGameController, string> gameStates)
	{
		List<AbstractGameController> list = new List<AbstractGameController>();
		List<AbstractGameController> list2 = new List<AbstractGameController>();
		foreach (AbstractGameController current in gameStates.Keys)
		{
			string key = gameStates[current];
			if (key == "WIN_REQUESTED")
			{
				list2.Add(current);
			}
			else if (key == "GAME")
			{
				list.Add(current);
			}
		}
		if (list2.Count == 1)
		{
			this._OnGameModeEnd(new string[]
			{
				list2[0].id
			}, false);
		}
		else if (list.Count == 1 && list2.Count == 0)
		{
			this._OnGameModeEnd(new string[]
			{
				list[0].id
			}, true);
		}
	}
	private void _HandleCountDownComplete(AbstractGameController gameController)
	{
		this._gameModeEnded = true;
		this._OnGameModeEndRequest(new string[]
		{
			gameController.id
		});
	}
}
