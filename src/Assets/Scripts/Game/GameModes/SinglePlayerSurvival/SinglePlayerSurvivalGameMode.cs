/*
 * Survival mode. Each player's game model gets a lives counter capped at the starting lives, an
 * invincibility flag, a spawned-bricks mirror, and used and remaining brick counters. The counters
 * are wired to controllers injected into that player's game controller. A player's game ends when
 * lives reach zero, and a remaining-bricks condition is stored per controller id so conditions can
 * be mapped back to players. States run EXPLANATION, INTRO, COUNTDOWN and PLAY, and the play
 * controller receives the list of health controllers gathered while models are filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class SinglePlayerSurvivalGameMode : AbstractSinglePlayerGameMode
{
    /// <summary>
    /// Starting and maximum value of each player's HEALTH model.
    /// </summary>
    public int lives;
    /// <summary>
    /// Starting and maximum value of each BRICK_LEFT model. It is also passed to the play
    /// controller.
    /// </summary>
    public int totalBricks;

    private SinglePlayerGameModePlayController _gameModePlayController;
    /// <summary>
    /// Gets one HealthController per filled game model. The same list is handed to the play
    /// controller.
    /// </summary>
    private List<HealthController> _healthControllers;

    /// <summary>
    /// Kept so _Cleanup can release each controller created in _FillGameModel.
    /// </summary>
    private List<BricksUsedController> _bricksUsedControllers;
    private List<BricksLeftController> _bricksLeftControllers;
    /// <summary>
    /// Remaining-bricks condition per game controller id. _GetIdByCondition searches it before the
    /// base end conditions.
    /// </summary>
    private Dictionary<string, AbstractCondition> _brickCountModels = new Dictionary<string, AbstractCondition>();

    public SinglePlayerSurvivalGameMode() : base()
    {
        _healthControllers = new List<HealthController>();

        _bricksUsedControllers = new List<BricksUsedController>();
        _bricksLeftControllers = new List<BricksLeftController>();
    }

    override protected void _Init()
    {
        base._Init();
    }

    override protected void _InitStateControllers()
    {
        base._InitStateControllers();
        // The explanation hands over to INTRO. skipIntroduction goes to both this controller and
        // the intro controller.
        AddStateController("EXPLANATION", new GameModeExplanationController(_explanationId, _showControls, "INTRO", skipIntroduction));

        AddStateController("INTRO", new SinglePlayerSurvivalGameModeIntroController(skipIntroduction));
        // COUNTDOWN is mapped to a SkipStateController that targets PLAY.
        AddStateController("COUNTDOWN", new SkipStateController("PLAY"));

        // Receives the same _healthControllers list that _FillGameModel adds to.
        _gameModePlayController = new SinglePlayerBricksGameModePlayController(totalBricks, _timeModel, _highestTowerModel, _lowestTowerModel, _healthControllers);
        // These three subscriptions are removed in _Cleanup. Keep the two sets matched when adding
        // events.
        _gameModePlayController.countDownComplete += _HandleCountDownCompleted;
        _gameModePlayController.countDownAborted += _HandleCountDownAborted;
        _gameModePlayController.countDownStarted += _HandleCountDownStarted;

        AddStateController("PLAY", _gameModePlayController);
    }

    override protected void _Cleanup()
    {
        if (_bricksUsedControllers != null)
        {
            foreach (BricksUsedController bricksUsedController in _bricksUsedControllers)
            {
                bricksUsedController.Cleanup();
            }
        }

        if (_bricksLeftControllers != null)
        {
            foreach (BricksLeftController bricksLeftController in _bricksLeftControllers)
            {
                bricksLeftController.Cleanup();
            }
        }

        if (_gameModePlayController != null)
        {
            _gameModePlayController.countDownComplete -= _HandleCountDownCompleted;
            _gameModePlayController.countDownAborted -= _HandleCountDownAborted;
            _gameModePlayController.countDownStarted -= _HandleCountDownStarted;
        }

        // Base cleanup runs last, after this mode's own controllers and handlers are released.
        base._Cleanup();
    }

    override public void AddEffectTriggerListeners(AbstractGameController gameController)
    {
        base.AddEffectTriggerListeners(gameController);
        // Adds listeners for losing a brick and losing a life on top of the base triggers.
        Singleton<EffectTriggerManager>.instance.AddTriggerListener("BRICK_LOST", gameController);
        Singleton<EffectTriggerManager>.instance.AddTriggerListener("LIFE_LOST", gameController);
    }

    override protected void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
    {
        // A controller with id NONE gets no HUD.
        if (gameController.id != "NONE")
        {
            AbstractHUD HUD = new SinglePlayerSurvivalHUD(gameModel, viewPort);
            gameController.SetHud(HUD);
        }
    }

    override protected AbstractWizardHUD _CreateEnemyWizardHUD(AbstractGameController playerGameController)
    {
        // The enemy wizard HUD gets a clone of the player's brick picker rather than the picker
        // itself, along with the player's game model.
        return new SurvivalWizardHUD(playerGameController.brickPicker.Clone(), playerGameController.gameModel);
    }

    override protected void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
    {
        base._FillGameModel(gameModel, gameController);

        DataModelInt livesModel = new DataModelInt();
        // The value is set before the bounds, so it is accepted whatever lives is. With lives 3,
        // later writes of 4 or -1 are ignored, not clamped.
        livesModel.value = lives;
        livesModel.maxValue = lives;
        livesModel.minValue = 0;

        // AddDataModel throws on a duplicate id, so this method can run only once per game model.
        gameModel.AddDataModel("HEALTH", livesModel);

        DataModelBool invincibleModel = new DataModelBool();
        gameModel.AddDataModel("WIZARD_INVINCIBLE", invincibleModel);

        // Stats stay null when the controller has no user, and HealthController then receives
        // null.
        GameStats gameStats = null;
        if (gameController.user != null)
        {
            gameStats = gameController.user.gameStats;
        }
        HealthController healthController = new HealthController(livesModel, invincibleModel, gameStats);
        gameController.Inject(healthController);
        _healthControllers.Add(healthController);

        // This player's end condition: lives at or below 0.
        CompareConditionInt healthCondition = new CompareConditionInt(livesModel, 0, ComparisonType.LESS_THAN_OR_EQUAL);
        _SetEndCondition(gameController, healthCondition);

        // A game-data model that does not follow GameData.bricksSpawned until SetGameData is
        // called on it.
        gameModel.AddDataModel("BRICKS_SPAWNED", new BricksSpawnedModel());

		DataModelInt bricksUsedModel = new DataModelInt();
		bricksUsedModel.value = 0;
		// No upper bound is set; writes below 0 are dropped.
		bricksUsedModel.minValue = 0;

		gameModel.AddDataModel("BRICKS_USED", bricksUsedModel);

		BricksUsedController bricksUsedController = new BricksUsedController(bricksUsedModel);
		gameController.Inject(bricksUsedController);
		_bricksUsedControllers.Add(bricksUsedController);

		DataModelInt brickLeftModel = new DataModelInt();
		// Bounded to 0..totalBricks after the start value is set. With 20 bricks, writes of 21 or
		// -1 are ignored.
		brickLeftModel.value = totalBricks;
		brickLeftModel.maxValue = totalBricks;
		brickLeftModel.minValue = 0;

		gameModel.AddDataModel("BRICK_LEFT", brickLeftModel);

		BricksLeftController bricksLeftController = new BricksLeftController(brickLeftModel);
		gameController.Inject(bricksLeftController);
		_bricksLeftControllers.Add(bricksLeftController);

		// Stored under the controller id below so _GetIdByCondition can map it back to this
		// player.
		CompareConditionInt brickCountCondition = new CompareConditionInt(brickLeftModel, 0, ComparisonType.LESS_THAN_OR_EQUAL);

		// Dictionary.Add throws if two controllers share an id.
		_brickCountModels.Add(gameController.id, brickCountCondition);
    }

    /// <summary>
    /// Matches by reference. It searches the remaining-bricks conditions first, then the base end
    /// conditions, and returns null when neither holds the condition.
    /// </summary>
    override protected string _GetIdByCondition(AbstractCondition condition)
    {
        foreach (string key in _brickCountModels.Keys)
        {
            if (_brickCountModels[key] == condition)
            {
                return key;
            }
        }

        foreach (string key in _gameEndConditions.Keys)
        {
            if (_gameEndConditions[key] == condition)
            {
                return key;
            }
        }

        return null;
    }

    override protected BrickGuide _CreateBrickGuide(GameModel gameModel)
    {
        // Survival uses its own guide tint at half alpha and a fixed minBottom.
        return new BrickGuide(new Color(1.0f, 0.8666667f, 1.0f, 0.5f))
        {
            minBottom = -12.5f
        };
    }
}
