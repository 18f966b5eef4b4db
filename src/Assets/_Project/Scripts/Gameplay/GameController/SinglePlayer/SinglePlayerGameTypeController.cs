/*
 * Runs a single-player match of the local wizard against one enemy. The constructor builds two
 * game controllers, one for the local id and one under the id "NONE" for the enemy, then sets up
 * the game mode. Game-mode events set the finish flag. When the game finishes, a local win
 * completes the level and saves the user, and _GamesFinished opens an end-game popup whose retry,
 * quit and next buttons each unsubscribe from the popup before leaving the game screen. Cleanup
 * removes the popup and game-mode handlers before the base cleanup.
 */
using DG.Tweening;
using UnityEngine;

public class SinglePlayerGameTypeController : AbstractGameTypeController
{
	const float _BASK_TIME = 4.5f;

	string _controllerId;
	AbstractSinglePlayerGameModeModel _gameModel;
	IUser _user;
	EndGamePopup _endGamePopup;

	public SinglePlayerGameTypeController(string controllerId, AbstractGameMode gameMode, AbstractSinglePlayerGameModeModel gameModel, IUser user)
		: base(gameMode)
	{
		_controllerId = controllerId;
		_gameMode.gameEnd += _HandleGameEnded;
		_gameMode.gameModeEnd += _HandleGameWon;
		_SetWorldObjectSpawner(new LocalWorldObjectSpawner());
		_spellCaster = new DefaultSpellCaster();
		_gameModel = gameModel;
		_user = user;

		int enemyId = _gameModel.enemyWizardId;
		// The local wizard comes from the saved player stats under key "PS", while the enemy
		// wizard comes from the level model.
		int myId = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS").chosenWizardId.value;
		// Slot 0 of 2 is the local player and slot 1 is the enemy with id "NONE";
		// _CreateGameController below picks the local controller type only when the id equals
		// _controllerId.
		_SetupGameController(0, 2, controllerId, myId);
		_SetupGameController(1, 2, "NONE", enemyId);
		CONTROLLER_IDS.Add(_controllerId);

        // Setup runs last, after both controllers, the spawner and the spell caster exist.
        _gameMode.Setup();

    }

    public override void Cleanup()
    {
		// Popup handlers are removed first, so a popup button cannot call back into a controller
		// that is being torn down.
		_CleanupEndGamePopup();

		if (_gameMode != null)
		{
			_gameMode.gameEnd -= _HandleGameEnded;
			_gameMode.gameModeEnd -= _HandleGameWon;
		}

        base.Cleanup();
    }

	void _CleanupEndGamePopup()
	{
		if (_endGamePopup != null)
		{
			_endGamePopup.retry -= _HandleRetryLevel;
			_endGamePopup.quit -= _HandleQuitGame;
			_endGamePopup.next -= _HandleNextTrial;
			_endGamePopup.Cleanup();
		}
	}

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (_gameControllers != null)
        {
            // Each controller is ticked after the base update, and null entries are skipped.
            foreach (AbstractGameController gameController in _gameControllers.Values)
            {
                if (gameController != null)
                {
                    gameController.FixedUpdate();
                }
            }
        }
    }

    protected override AbstractGameController _CreateGameController(string id)
    {
		if (id == _controllerId)
		{
			return new SinglePlayerLocalGameController(id, "SINGLE_PLAYER");
		}

        return new EnemyGameController(id);
    }

    protected override void _FinishGame()
    {
        base._FinishGame();

        // "NONE" is the enemy controller id, so any other first winner means the local player won.
        if (_winningControllerIds[0] != "NONE")
        {
            _gameModel.CompleteLevel();
            if (_user != null)
            {
                Singleton<SaveDataManager>.instance.SaveUser(_user);
            }
		}
    }

    protected override bool _GetAllowRetry()
    {
        return true;
    }

	protected void _GoToPopup()
	{
		if (_baskMessage != null)
		{
			Object.Destroy(_baskMessage);
		}

		// Unsubscribing stops input actions from reaching the controller while the popup is shown.
		_actionLayer.action -= _HandleAction;

		// isCompleted stays true on a win; on a loss it shows whether the level's progress state
		// already reads "COMPLETED".
		bool isCompleted = true;
		if (_winningControllerIds[0] != "NONE")
        {
            _gameModel.CompleteLevel();

        }
		else
		{
            isCompleted = _gameModel.progressModel.state.value == "COMPLETED";
		}
		_endGamePopup = new EndGamePopup(new string[] { _controllerId }, isCompleted, true, true, false);
		_endGamePopup.quitLabel = "END_GAME_POPUP_QUIT_SINGLE_PLAYER";
		_endGamePopup.retry += _HandleRetryLevel;
		_endGamePopup.quit += _HandleQuitGame;
		_endGamePopup.next += _HandleNextTrial;
		_endGamePopup.Open();
	}

	protected override void _GamesFinished()
	{
		_GoToPopup();
	}

    void _OnSinglePlayerGameQuit()
    {
        // The game is unpaused before quitting to the level-select state.
        _UnpauseGame();
        _OnGameQuit("SINGLE_PLAYER_LEVEL_SELECT");
    }

	protected override void _HandleAction(string actionId, float value)
	{
		base._HandleAction(actionId, value);
	}

	protected override void _HandleGameEnded(string id, float towerValue)
	{
		// set towerValue for current player
		_towerValues = new float[] { towerValue };
		// Only one tower value is stored, so the incoming id is ignored.
		_finishGame = true;
	}

	void _HandleRetryLevel()
	{
		_CleanupEndGamePopup();
		// Each popup handler cleans up the popup before _ExitGameScreen, so no further popup
		// button events reach this controller during the exit.
		_ExitGameScreen(_RetryGame);
	}

	protected override void _HandleQuitGame()
	{
		_CleanupEndGamePopup();
		_ExitGameScreen(_OnSinglePlayerGameQuit);
	}

	void _HandleNextTrial()
	{
		_CleanupEndGamePopup();
		_ExitGameScreen(_OnNext);
	}
}
