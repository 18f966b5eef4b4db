/*
 * Runs a multiplayer race in which each player's tower height is compared with a target height
 * model shared by all players. Bricks in the ROOF and GAME states get clipping and splash effects,
 * and the water material cuts off at -8.5. _FillGameModel registers a height condition per player,
 * keyed by controller id, so that _GetIdByCondition can map a met condition back to its player.
 * _HandleGameStates ends the mode when exactly one player requests a win, or, failing that, when
 * exactly one player is still in GAME. A completed countdown ends the mode with that player as the
 * sole winner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceGameMode : AbstractMultiPlayerGameMode
{
	private const int _TARGET_HEIGHT_EASY = 30;
	private const int _TARGET_HEIGHT_MEDIUM = 55;
	private const int _TARGET_HEIGHT_HARD = 83;
	/// <summary>
	/// Shared by the water material cutoff and the brick guide's minBottom.
	/// </summary>
	public const float WATER_HEIGHT = -8.5f;
	private DataModelFloat _targetHeightModel;
	private MultiPlayerRaceGameModePlayController _gameModePlayController;
	private DataModelFloat _winningPlayerXPosModel;
	/// <summary>
	/// Holds one tower-height condition per controller id, filled in _FillGameModel.
	/// </summary>
	private Dictionary<string, AbstractCondition> _towerHeightModels = new Dictionary<string, AbstractCondition>();
	public float targetHeight
	{
		private get;
		set;
	}
	public float targetHeightDecreaseDelay
	{
		private get;
		set;
	}
	public float targetHeightDecreaseSpeed
	{
		private get;
		set;
	}
	public RaceGameMode()
	{
		// Created in the constructor so the same instance exists before both the play controller
		// and the game models use it.
		this._winningPlayerXPosModel = new DataModelFloat(false);
	}
	protected override void _Init()
	{
		base._Init();
		// Sets the cutoff on the material fetched by name from the resource manager, at the water
		// height.
		Material material = (Material)Singleton<ResourceManager>.instance.GetRawByName("BRICK_WATER_MATERIAL");
		material.SetFloat("_Cutoff", -8.5f);
		this._brickEffectTypesByState = new Dictionary<string, Type[]>();
		List<Type> list = new List<Type>();
		list.Add(typeof(BrickClipper));
		list.Add(typeof(BrickSplash));
		// Each ToArray call makes its own array, so the ROOF and GAME entries do not share one
		// array.
		this._brickEffectTypesByState.Add("ROOF", list.ToArray());
		this._brickEffectTypesByState.Add("GAME", list.ToArray());
		this._targetHeightModel = new DataModelFloat(false);
		// Reads targetHeight at init, so it must already be set.
		this._targetHeightModel.value = this.targetHeight;
		this._endCondition = new LastCompoundCondition(false);
		this._SetGameModeEndCondition(this._endCondition);
	}
	protected override void _InitStateControllers()
	{
		base._InitStateControllers();
		// The play controller receives the shared target height model together with the decrease
		// delay and speed values.
		this._gameModePlayController = new MultiPlayerRaceGameModePlayController(this._winningPlayerXPosModel, this._highestTowerModel, this._lowestTowerModel, this._dropSpeedController, this._targetHeightModel, this.targetHeightDecreaseDelay, this.targetHeightDecreaseSpeed);
		this._gameModePlayController.countDownComplete += new Action<AbstractGameController>(this._HandleCountDownComplete);
		this._gameModePlayController.countDownStarted += new Action<AbstractGameController>(this._HandleCountDownStarted);
		this._gameModePlayController.countDownAborted += new Action<AbstractGameController>(this._HandleCountDownAborted);
		this.AddStateController("EXPLANATION", new GameModeExplanationController(this._explanationId, this._showControls, "INTRO", this.skipExplanation));
		this.AddStateController("INTRO", new MultiPlayerRaceGameModeIntroController(this._targetHeightModel, this.skipIntroduction));
		this.AddStateController("COUNTDOWN", new RaceGameModeCountDownController(this._musicResources));
		this.AddStateController("PLAY", this._gameModePlayController);
	}
	protected override void _Cleanup()
	{
		// Here the base cleanup runs before the countdown handlers are removed.
		base._Cleanup();
		if (this._gameModePlayController != null)
		{
			this._gameModePlayController.countDownComplete -= new Action<AbstractGameController>(this._HandleCountDownComplete);
			this._gameModePlayController.countDownStarted -= new Action<AbstractGameController>(this._HandleCountDownStarted);
			this._gameModePlayController.countDownAborted -= new Action<AbstractGameController>(this._HandleCountDownAborted);
		}
	}
	public override void AddEffectTriggerListeners(AbstractGameController gameController)
	{
		base.AddEffectTriggerListeners(gameController);
	}
	protected override void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
	{
		base._FillGameModel(gameModel, gameController);
		gameModel.AddDataModel("TARGET_HEIGHT", this._targetHeightModel);
		DataModelInt dataModelInt = new DataModelInt(false);
		gameModel.AddDataModel("RANK", dataModelInt);
		gameModel.AddDataModel("WINNING_X_POS", this._winningPlayerXPosModel);
		TowerHeightModel towerHeightModel = gameModel.GetDataModel<TowerHeightModel>("TOWER_HEIGHT");
		// Becomes true once this player's tower height is at least the shared target, e.g. a
		// height of 55 against a target of 55.
		CompareConditionFloat condition = new CompareConditionFloat(towerHeightModel, this._targetHeightModel, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.FREE);
		this._towerHeightModels.Add(gameController.id, condition);
	}
	protected override void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
	{
		AbstractHUD hud = new RaceHUD(gameModel, viewPort, gameController.id);
		gameController.SetHud(hud);
	}
	protected override BrickGuide _CreateBrickGuide(GameModel gameModel)
	{
		return new BrickGuide(new Color(0.52156866f, 0.69411767f, 1f, 0.75f))
		{
			minBottom = -8.5f
		};
	}
	/// <summary>
	/// Checks the per-player height conditions first, then falls back to the base lookup.
	/// </summary>
	protected override string _GetIdByCondition(AbstractCondition condition)
	{
		foreach (string current in this._towerHeightModels.Keys)
		{
			if (this._towerHeightModels[current] == condition)
			{
				return current;
			}
		}
		return base._GetIdByCondition(condition);
	}
	/// <summary>
	/// A single WIN_REQUESTED wins with natural = false and takes precedence. Otherwise, exactly
	/// one player still in GAME wins with natural = true. Two simultaneous win requests match
	/// neither branch, unless exactly one player remains in GAME.
	/// </summary>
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
			AbstractGameController abstractGameController = list2[0];
			this._OnGameModeEnd(new string[]
			{
				abstractGameController.id
			}, false);
		}
		else if (list.Count == 1)
		{
			AbstractGameController abstractGameController2 = list[0];
			this._OnGameModeEnd(new string[]
			{
				abstractGameController2.id
			}, true);
		}
	}
	/// <summary>
	/// Before the mode ends, cuts the finish line on every finish-line background.
	/// </summary>
	protected override void _PreGameModeEnd()
	{
		for (int i = 0; i < this._backgrounds.Length; i++)
		{
			if (this._backgrounds[i] is FinishLineBackground)
			{
				(this._backgrounds[i] as FinishLineBackground).CutFinishLine();
			}
		}
	}
	private void _HandleCountDownComplete(AbstractGameController gameController)
	{
		// The player whose countdown completed is the only winner sent with the end request.
		this._gameModeEnded = true;
		this._OnGameModeEndRequest(new string[]
		{
			gameController.id
		});
	}
}
