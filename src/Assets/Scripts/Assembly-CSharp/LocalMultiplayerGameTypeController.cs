/*
 * Runs a local multiplayer match on one device. The constructor checks the setup's inputs,
 * subscribes to the game mode's end events, installs a local spawner and default spell caster,
 * creates one controller per input with its wizard id, then calls the game mode's Setup. When
 * games finish, an end-game popup opens, and each of its buttons detaches the popup and leaves the
 * game screen with a different continuation. Cleanup releases the popup and unsubscribes before
 * the base cleanup.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class LocalMultiplayerGameTypeController : AbstractGameTypeController
{
  private EndGamePopup _endGamePopup;
  private string[] _inputs;
  private GameSetupData _gameSetup;

  public LocalMultiplayerGameTypeController (GameSetupData gameSetup, AbstractGameMode gameMode) : base (gameMode)
  {
    _gameSetup = gameSetup;
    string[] inputs = gameSetup.inputs;
    int[] wizardIds = gameSetup.wizardIds;

    // Null or empty inputs throw; wizardIds is indexed alongside inputs, so it needs at least as
    // many entries.
    if (inputs == null || inputs.Length == 0)
    {
      throw new System.Exception("You have to supply at least 1 input to start a multiplayergame.");
    }

    // add listeners
    _gameMode.gameEnd += _HandleGameEnded;
    _gameMode.gameModeEnd += _HandleGameWon;
    _SetWorldObjectSpawner(new LocalWorldObjectSpawner());
    _spellCaster = new DefaultSpellCaster();
    _inputs = inputs;

    int numInputs = inputs.Length;
    for (int i = 0; i < numInputs; i++)
    {
      // Each input id is passed with its index and the total count, then recorded in
      // CONTROLLER_IDS.
      _SetupGameController(i, numInputs, inputs[i], wizardIds[i]);
      CONTROLLER_IDS.Add(inputs[i]);
    }

    // Setup runs only after listeners are attached and every controller exists.
    _gameMode.Setup();
  }

  public override void Cleanup ()
  {
    _CleanupEndGamePopup();
    if (_gameMode != null)
    {
      _gameMode.gameEnd -= _HandleGameEnded;
      _gameMode.gameModeEnd -= _HandleGameWon;
    }

    base.Cleanup();
  }

  private void _CleanupEndGamePopup()
  {
    if (_endGamePopup != null)
    {
      // Handlers are detached before the popup's Cleanup, and nulling the field makes a repeated
      // call do nothing.
      _endGamePopup.next -= _HandleNext; 
      _endGamePopup.quit -= _HandleQuit; 
      _endGamePopup.retry -= _HandleRetry; 
      _endGamePopup.modeSelect -= _HandleModeSelect;
      _endGamePopup.Cleanup();
      _endGamePopup = null;
    }
  }

  public override void FixedUpdate ()
  {
    base.FixedUpdate();

    if (_gameControllers != null)
    {
      foreach (AbstractGameController controller in _gameControllers.Values)
      {
        if (controller != null)
        {
          controller.FixedUpdate();
        }
      }
    }
  }

  protected override AbstractGameController _CreateGameController (string id)
  {
    LocalGameController controller = new LocalGameController(id, null);

    return controller;
  }

  protected override bool _GetAllowRetry ()
  {
    return true;
  }

  private void _OnLocalMultiplayerQuitGame ()
  {
    _UnpauseGame();
    _OnGameQuit("GAME_MODE_SELECT");
  }

  protected override void _GamesFinished ()
  {
    // open end game screen
    bool showModeSelect = _gameSetup.gameModes.Count > 1;
    _endGamePopup = new EndGamePopup(_inputs, showModeSelect, true, true, true);

    // set labels
    _endGamePopup.quitLabel = "END_GAME_POPUP_QUIT_LOCAL_MULTIPLAYER";
    _endGamePopup.nextLabel = "END_GAME_POPUP_NEXT_LOCAL_MULTIPLAYER";
    _endGamePopup.retryLabel = "END_GAME_POPUP_REMATCH";

    // listen
    _endGamePopup.next += _HandleNext; 
    _endGamePopup.quit += _HandleQuit; 
    _endGamePopup.retry += _HandleRetry; 
    _endGamePopup.modeSelect += _HandleModeSelect;

    // open popup!
    _endGamePopup.Open();
  }

  protected override void _HandleQuitGame ()
  {
    // The continuation unpauses the game before quitting to mode select.
    _ExitGameScreen(_OnLocalMultiplayerQuitGame);
  }

  private void _HandleModeSelect ()
  {
    _CleanupEndGamePopup();
    _HandleQuitGame();
  }

  private void _HandleRetry ()
  {
    // Each button handler clears the popup first, so it cannot fire again while the screen exits.
    _CleanupEndGamePopup();
    _ExitGameScreen(_OnRetry);
  }

  private void _HandleQuit ()
  {
    _CleanupEndGamePopup();
    _ExitGameScreen(_OnGameQuit);
  }

  private void _HandleNext ()
  {
    _CleanupEndGamePopup();
    _ExitGameScreen(_OnNext);
  }
}
