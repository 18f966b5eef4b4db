using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the single player game modes: the player's game (the first game controller) plays against the enemy
/// wizard's game (id "NONE"). The player wins when the mode's countdown completes; when the player fails (out of
/// lives, out of time, ...) the enemy wins the match.
/// </summary>
public abstract class AbstractSinglePlayerGameMode : AbstractGameMode
{
    protected const string _ENEMY_ID = "NONE";

    // Share of the screen width for the player's game when the enemy's game is shown beside it
    private const float _PLAYER_VIEW_RATIO = 0.72f;
    private const float _WORLD_MARGIN = 8f;

    protected DataModelFloat _timeModel;

    private List<AbstractWizardHUD> _enemyWizardHUDs = new List<AbstractWizardHUD>();

    public AbstractSinglePlayerGameMode() : base()
    {
    }

    override protected void _Init()
    {
        _timeModel = new DataModelFloat();
        _timeModel.value = 0f;
    }

    override protected void _InitStateControllers()
    {
        _showControls = Singleton<ExplanationManager>.instance.GetShowSinglePlayerControls();

        AddStateController("END", new GameModeEndController());
    }

    override protected void _Cleanup()
    {
        foreach (AbstractWizardHUD enemyWizardHUD in _enemyWizardHUDs)
        {
            enemyWizardHUD.Cleanup();
        }
        _enemyWizardHUDs.Clear();

        base._Cleanup();
    }

    override public GamePositionStruct GetGamePosition(int gameIndex, int gameCount)
    {
        float playerRatio = gameCount > 1 ? _PLAYER_VIEW_RATIO : 1f;
        float visibleWidth = GamePositionHelper.SCREEN_WIDTH_VISIBLE;

        Rect viewPort;
        Vector3 gamePosition;
        float gameViewWidth;

        if (gameIndex == 0)
        {
            viewPort = new Rect(new Vector2(0f, 0f), new Vector2(playerRatio, 1f));
            gamePosition = Vector3.zero;
            gameViewWidth = visibleWidth * playerRatio - _WORLD_MARGIN;
        }
        else
        {
            // The enemy's game sits right of the player's, on screen and in the world
            float enemyRatio = (1f - playerRatio) / (gameCount - 1);
            float left = playerRatio + (gameIndex - 1) * enemyRatio;

            viewPort = new Rect(new Vector2(left, 0f), new Vector2(enemyRatio, 1f));
            gamePosition = new Vector3(visibleWidth * (left + enemyRatio * 0.5f - playerRatio * 0.5f), 0f);
            gameViewWidth = visibleWidth * enemyRatio;
        }

        return GamePositionHelper.ModifyGamePositionForRatio(new GamePositionStruct(viewPort, gamePosition, gameViewWidth));
    }

    override protected void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
    {
        base._FillGameModel(gameModel, gameController);

        gameModel.AddDataModel("SPELL", new DataModelString());
        gameModel.AddDataModel("HIGHEST_TOWER", _highestTowerModel);
        gameModel.AddDataModel("LOWEST_TOWER", _lowestTowerModel);
        gameModel.AddDataModel("TIME", _timeModel);
    }

    override protected bool _ShouldCreateHUD(AbstractGameController gameController)
    {
        return gameController.id != _ENEMY_ID;
    }

    override protected void _AddGameController(AbstractGameController gameController)
    {
        if (gameController is EnemyGameController && _gameControllers.Count > 1)
        {
            AbstractWizardHUD enemyWizardHUD = _CreateEnemyWizardHUD(_gameControllers[0]);
            if (enemyWizardHUD != null)
            {
                _enemyWizardHUDs.Add(enemyWizardHUD);
            }
            (gameController as EnemyGameController).SetEnemyWizardHUD(enemyWizardHUD);
        }
    }

    /// <summary>
    /// The HUD the enemy wizard shows (e.g. the player's coming bricks); none by default
    /// </summary>
    virtual protected AbstractWizardHUD _CreateEnemyWizardHUD(AbstractGameController playerGameController)
    {
        return null;
    }

    // Someone lost all lives: in single player that is the player, who fails the level
    override protected void _HandleGameEndConditionSuccess(AbstractCondition condition)
    {
        string id = _GetIdByCondition(condition);
        if (id == null || id == _ENEMY_ID)
        {
            return;
        }

        _OnPlayerFailed(id);
    }

    // The countdown of the player's game completed: the player wins the level
    virtual protected void _HandleCountDownCompleted(AbstractGameController gameController)
    {
        if (_gameModeEnded)
        {
            return;
        }

        _gameModeEnded = true;
        _OnGameModeEndRequest(new string[] { gameController.id });
    }

    virtual protected void _HandleCountDownStarted(AbstractGameController gameController)
    {
        gameController.brickSpawningActive = false;
    }

    virtual protected void _HandleCountDownAborted(AbstractGameController gameController)
    {
        gameController.brickSpawningActive = true;
    }

    // The player's play controller reports a failure (e.g. the time ran out)
    protected void _HandleFail()
    {
        if (_gameControllers.Count > 0)
        {
            _OnPlayerFailed(_gameControllers[0].id);
        }
    }

    /// <summary>
    /// Ends the player's game and lets the enemy win the match
    /// </summary>
    protected void _OnPlayerFailed(string playerId)
    {
        if (_gameModeEnded || stateMachine.state != "PLAY")
        {
            return;
        }

        _gameModeEnded = true;

        _OnGameEnd(playerId, true);
        _OnGameModeEnd(new string[] { _ENEMY_ID }, false);
    }
}
