/*
 * Runs a solo leaderboard run with a single local controller. The constructor loads leaderboard 0,
 * passes its score as the high score to a survival game mode, creates the one controller and sets
 * up the mode. When the game finishes, the score is read from the survival mode and registered for
 * the user, and a popup offering retry and quit opens. Retry and quit remove the popup before
 * leaving the game screen, while _HandleQuitGame resets the time scale and quits without touching
 * the popup.
 */
using DG.Tweening;
using UnityEngine;

public class SinglePlayerLeaderboardGameTypeController : AbstractGameTypeController
{
	IUser _user;
	float _currentScore;
	EndGamePopup _winGamePopup;
	string _controllerId;
	LeaderBoard _leaderBoard;

	public SinglePlayerLeaderboardGameTypeController(string controllerId, AbstractGameMode gameMode, SinglePlayerLeaderboardGameModeModel gameModel, IUser user)
		: base(gameMode)
	{
		_leaderBoard = Singleton<LeaderBoardManager>.instance.GetLeaderboard(0);

		_gameMode.gameEnd += _HandleGameEnded;
		_gameMode.gameModeEnd += _HandleGameWon;
		_SetWorldObjectSpawner(new LocalWorldObjectSpawner());
		_spellCaster = new DefaultSpellCaster();
		_user = user;
		// Only the survival mode receives the high score; other modes skip this step.
		if (_gameMode is SinglePlayerLeaderboardSurvivalGameMode)
		{
			SinglePlayerLeaderboardSurvivalGameMode gameGamode = (SinglePlayerLeaderboardSurvivalGameMode)_gameMode;
			gameGamode.SetHighscore(_leaderBoard.score);
		}
		_controllerId = controllerId;
		int myId = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS").chosenWizardId.value;
		// Slot 0 of 1: this mode has just one controller.
		_SetupGameController(0, 1, controllerId, myId);

        _gameMode.Setup();

    }

    public override void Cleanup()
    {
		_CleanupWinPopup();

		if (_gameMode != null)
		{
			_gameMode.gameEnd -= _HandleGameEnded;
			_gameMode.gameModeEnd -= _HandleGameWon;
		}

        base.Cleanup();
    }

    void _CleanupWinPopup()
    {
        if (_winGamePopup != null)
		{
			_winGamePopup.retry -= _HandleRetryLevel;
			_winGamePopup.quit -= _HandleQuit;
			_winGamePopup.Cleanup();
			// Nulling the field lets Cleanup call this again without unsubscribing or cleaning the
			// popup a second time.
			_winGamePopup = null;
		}
	}

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        if (_gameControllers != null)
        {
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
		return new SinglePlayerLocalGameController(id, "SINGLE_PLAYER_LEADERBOARD");
    }

    protected override void _FinishGame()
    {
        base._FinishGame();

		// The game mode must be a SinglePlayerLeaderboardSurvivalGameMode here, or this cast
		// throws InvalidCastException.
		_currentScore = ((SinglePlayerLeaderboardSurvivalGameMode)_gameMode).GetScore();

		// Without a user the score is still read but is not registered.
		if (_user != null)
        {
			_leaderBoard.RegisterScore(_user, _currentScore);
		}
    }

    protected override bool _GetAllowRetry()
    {
        return true;
    }

    protected override string _GetStartState()
    {
        return "INTRO";
    }

	protected override void _HandleGameEnded(string id, float towerValue)
	{
		// set towerValue for current player
		_towerValues = new float[] { towerValue };
		_finishGame = true;
	}

	protected override void _GamesFinished()
	{
		_winGamePopup = new EndGamePopup(new string[] { _controllerId }, false, true, true, false);
		_winGamePopup.quitLabel = "END_GAME_POPUP_QUIT_LEADERBOARD";
		_winGamePopup.retry += _HandleRetryLevel;
		_winGamePopup.quit += _HandleQuit;
		_winGamePopup.Open();
	}

	void _OnLeaderboardQuitGame()
	{
		_OnGameQuit("LEADERBOARD");
	}

	void _HandleRetryLevel()
	{
		_CleanupWinPopup();
		_ExitGameScreen(_OnRetry);
	}

	void _HandleQuit()
	{
		_CleanupWinPopup();
		_ExitGameScreen(_OnLeaderboardQuitGame);
	}

    protected override void _HandleQuitGame()
    {
        // The time scale is reset to 1 so that the exit runs at normal speed.
        Time.timeScale = 1;
        _ExitGameScreen(_OnLeaderboardQuitGame);
    }
}
