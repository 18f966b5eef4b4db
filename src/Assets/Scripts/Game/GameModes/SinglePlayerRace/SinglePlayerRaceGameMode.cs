using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Single player race: build the tower up to the finish line before the time runs out, next to the enemy wizard's
/// ready-built tower.
/// </summary>
public class SinglePlayerRaceGameMode : AbstractSinglePlayerGameMode
{
    public const float WATER_HEIGHT = -8.5f;

    public float targetHeight;
    public float time;

    private SceneryFactory _sceneryFactory;
    private SinglePlayerRaceGameModePlayController _gameModePlayController;
    private DataModelFloat _targetHeightModel;
    private DataModelFloat _timeLeftModel;

    public SinglePlayerRaceGameMode() : base()
    {
    }

    public void SetSceneryFactory(SceneryFactory sceneryFactory)
    {
        _sceneryFactory = sceneryFactory;
    }

    override protected void _Init()
    {
        base._Init();

        Material waterMaterial = Singleton<ResourceManager>.instance.GetRawByName("BRICK_WATER_MATERIAL") as Material;
        if (waterMaterial != null)
        {
            waterMaterial.SetFloat("_Cutoff", WATER_HEIGHT);
        }

        _brickEffectTypesByState = new Dictionary<string, Type[]>();
        List<Type> types = new List<Type>();
        types.Add(typeof(BrickClipper));
        types.Add(typeof(BrickSplash));
        _brickEffectTypesByState.Add("ROOF", types.ToArray());
        _brickEffectTypesByState.Add("GAME", types.ToArray());

        _targetHeightModel = new DataModelFloat();
        _targetHeightModel.value = targetHeight;

        _timeLeftModel = new DataModelFloat();
        _timeLeftModel.value = time;
    }

    override protected void _InitStateControllers()
    {
        base._InitStateControllers();

        AddStateController("EXPLANATION", new GameModeExplanationController(_explanationId, _showControls, "INTRO", skipExplanation));
        AddStateController("INTRO", new SinglePlayerRaceGameModeIntroController(_targetHeightModel, skipIntroduction));
        AddStateController("COUNTDOWN", new RaceGameModeCountDownController(_musicResources));

        _gameModePlayController = new SinglePlayerRaceGameModePlayController(_highestTowerModel, _lowestTowerModel, _timeModel, _timeLeftModel, _targetHeightModel);
        _gameModePlayController.countDownComplete += _HandleCountDownCompleted;
        _gameModePlayController.countDownStarted += _HandleCountDownStarted;
        _gameModePlayController.countDownAborted += _HandleCountDownAborted;
        _gameModePlayController.fail += _HandleFail;

        AddStateController("PLAY", _gameModePlayController);
    }

    override protected void _Cleanup()
    {
        if (_gameModePlayController != null)
        {
            _gameModePlayController.countDownComplete -= _HandleCountDownCompleted;
            _gameModePlayController.countDownStarted -= _HandleCountDownStarted;
            _gameModePlayController.countDownAborted -= _HandleCountDownAborted;
            _gameModePlayController.fail -= _HandleFail;
        }

        base._Cleanup();
    }

    override public void AddEffectTriggerListeners(AbstractGameController gameController)
    {
        base.AddEffectTriggerListeners(gameController);
        Singleton<EffectTriggerManager>.instance.AddTriggerListener("BRICK_LOST_RACE", gameController);
    }

    override protected void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
    {
        base._FillGameModel(gameModel, gameController);

        gameModel.AddDataModel("TARGET_HEIGHT", _targetHeightModel);
        gameModel.AddDataModel("TIME_LEFT", _timeLeftModel);
    }

    override protected void _CreateScenery(AbstractGameController gameController)
    {
        if (_sceneryFactory != null)
        {
            gameController.SetScenery(_sceneryFactory.CreateScenery(gameController.id));
        }
        else
        {
            gameController.SetScenery(new Scenery[0]);
        }
    }

    override protected void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
    {
        if (gameController.id != _ENEMY_ID)
        {
            AbstractHUD HUD = new SinglePlayerRaceHUD(gameModel, viewPort);
            gameController.SetHud(HUD);
        }
    }

    override protected BrickGuide _CreateBrickGuide(GameModel gameModel)
    {
        return new BrickGuide(new Color(133f / 255f, 177f / 255f, 1f, 0.75f))
        {
            minBottom = WATER_HEIGHT
        };
    }
}
