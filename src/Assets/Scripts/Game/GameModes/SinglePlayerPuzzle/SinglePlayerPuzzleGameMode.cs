using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Single player puzzle: place all the given bricks on the level's floor, keeping the tower below the laser and
/// without dropping more bricks than there are lives.
/// </summary>
public class SinglePlayerPuzzleGameMode : AbstractSinglePlayerGameMode
{
    public int brickCount;
    public float targetHeight;
    public int lives;

    private SinglePlayerPuzzleGameModePlayController _gameModePlayController;
    private List<HealthController> _healthControllers;
    private List<BricksLeftController> _bricksLeftControllers;
    private DataModelFloat _targetHeightModel;

    public SinglePlayerPuzzleGameMode() : base()
    {
        lives = 1;
        _allowWizardMoveDownInBask = false;
        _healthControllers = new List<HealthController>();
        _bricksLeftControllers = new List<BricksLeftController>();
    }

    override protected void _Init()
    {
        base._Init();

        _targetHeightModel = new DataModelFloat();
        _targetHeightModel.value = targetHeight;
    }

    override protected void _InitStateControllers()
    {
        base._InitStateControllers();

        AddStateController("EXPLANATION", new GameModeExplanationController(_explanationId, _showControls, "INTRO", skipExplanation));
        AddStateController("INTRO", new SinglePlayerPuzzleGameModeIntroController(skipIntroduction));
        AddStateController("COUNTDOWN", new SkipStateController("PLAY"));

        _gameModePlayController = new SinglePlayerPuzzleGameModePlayController(_timeModel, _highestTowerModel, _lowestTowerModel, brickCount, _healthControllers);
        _gameModePlayController.countDownComplete += _HandleCountDownCompleted;
        _gameModePlayController.countDownStarted += _HandleCountDownStarted;
        _gameModePlayController.countDownAborted += _HandleCountDownAborted;

        AddStateController("PLAY", _gameModePlayController);
    }

    override protected void _Cleanup()
    {
        if (_gameModePlayController != null)
        {
            _gameModePlayController.countDownComplete -= _HandleCountDownCompleted;
            _gameModePlayController.countDownStarted -= _HandleCountDownStarted;
            _gameModePlayController.countDownAborted -= _HandleCountDownAborted;
        }

        foreach (BricksLeftController bricksLeftController in _bricksLeftControllers)
        {
            bricksLeftController.Cleanup();
        }

        foreach (HealthController healthController in _healthControllers)
        {
            healthController.Cleanup();
        }

        base._Cleanup();
    }

    override public void AddEffectTriggerListeners(AbstractGameController gameController)
    {
        base.AddEffectTriggerListeners(gameController);
        Singleton<EffectTriggerManager>.instance.AddTriggerListener("BRICK_LOST_PUZZLE", gameController);
        Singleton<EffectTriggerManager>.instance.AddTriggerListener("LIFE_LOST_PUZZLE", gameController);
    }

    override protected void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
    {
        base._FillGameModel(gameModel, gameController);

        gameModel.AddDataModel("TARGET_HEIGHT", _targetHeightModel);
        gameModel.AddDataModel("BRICKS_ZAPPED", new DataModelInt());
        gameModel.AddDataModel("BRICKS_TO_PLACE", new BricksToPlaceModel(brickCount));

        DataModelInt livesModel = new DataModelInt();
        livesModel.value = lives;
        livesModel.maxValue = lives;
        livesModel.minValue = 0;
        gameModel.AddDataModel("HEALTH", livesModel);

        DataModelBool invincibleModel = new DataModelBool();
        gameModel.AddDataModel("WIZARD_INVINCIBLE", invincibleModel);

        GameStats gameStats = null;
        if (gameController.user != null)
        {
            gameStats = gameController.user.gameStats;
        }
        HealthController healthController = new HealthController(livesModel, invincibleModel, gameStats);
        gameController.Inject(healthController);
        _healthControllers.Add(healthController);

        DataModelInt bricksLeftModel = new DataModelInt();
        bricksLeftModel.value = brickCount;
        bricksLeftModel.maxValue = brickCount;
        bricksLeftModel.minValue = 0;
        gameModel.AddDataModel("BRICK_LEFT", bricksLeftModel);

        BricksLeftController bricksLeftController = new BricksLeftController(bricksLeftModel);
        gameController.Inject(bricksLeftController);
        _bricksLeftControllers.Add(bricksLeftController);
    }

    override protected void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
    {
        if (gameController.id != _ENEMY_ID)
        {
            AbstractHUD HUD = new SinglePlayerPuzzleHUD(gameModel, viewPort);
            gameController.SetHud(HUD);
        }
    }

    override protected AbstractWizardHUD _CreateEnemyWizardHUD(AbstractGameController playerGameController)
    {
        return new PuzzleWizardHUD(playerGameController.brickPicker.Clone(), playerGameController.gameModel);
    }

    override protected AbstractGamePlayRule _CreateGamePlayRule()
    {
        return new MaximumHeightGamePlayRule(targetHeight);
    }

    override protected string _GetWizardHeightModelName()
    {
        return "TARGET_HEIGHT";
    }

    override protected BrickGuide _CreateBrickGuide(GameModel gameModel)
    {
        return new BrickGuide(new Color(1f, 0.92156863f, 0.7411765f, 0.8f))
        {
            minBottom = -_floorFactory.height,
            cameraOffsetModel = gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET")
        };
    }

    // The puzzle play controller also completes when the player lost the last life or had a brick zapped by the laser
    override protected void _HandleCountDownCompleted(AbstractGameController gameController)
    {
        GameModel gameModel = _gameModels[gameController.id];

        if (gameModel.GetDataModel<DataModelInt>("HEALTH").value <= 0 || gameModel.GetDataModel<DataModelInt>("BRICKS_ZAPPED").value > 0)
        {
            _OnPlayerFailed(gameController.id);
        }
        else
        {
            base._HandleCountDownCompleted(gameController);
        }
    }
}
