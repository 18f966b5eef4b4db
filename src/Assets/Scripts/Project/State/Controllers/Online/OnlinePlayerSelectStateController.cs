/*
 * Sets up the online battle's character select screen. It sets the header's language id, adds
 * buttons that depend on the setup's invite mode and fills the level display from saved
 * experience. Each button handler first stores the chosen wizard in the player stats and as player
 * 0 in the game setup, then leaves the state. Join and invite both go to game mode select, with
 * invite mode NONE or INVITER. Accepting an invite stops the music and goes straight to the online
 * lobby.
 */
using UnityEngine;
using System.Collections.Generic;


public class OnlinePlayerSelectStateController : AbstractSingleCharacterSelectStateController
{
  private LevelRankInfo _levelRankInfo;

  public OnlinePlayerSelectStateController(string prevStateIn) : base(prevStateIn)
  {
    _sceneName = "OnlinePlayerSelect";
  }

  protected override void _Init()
  {
    GameObject header = WBTools.FindChildByName(_container, "Header/Text");

    UILanguageLabel titleLabel = header.GetComponent<UILanguageLabel>();
    titleLabel.languageID = "STATE_TITLE_ONLINE_BATTLE";

    // An invitee gets only the accept button, and an inviter gets play-together only when invite
    // ids exist. Every other case, including an inviter whose invite ids are null, gets join plus
    // an optional friends button 100 units below it.
    if (_gameSetup.inviteMode == GameSetupData.InviteMode.INVITEE)
    {
      _AddButton("ONLINE_PLAYER_ACCEPT_INVITE", new Vector3(0, -50), _HandleAcceptInvitePressed);
    }
    else if (_gameSetup.inviteMode == GameSetupData.InviteMode.INVITER && _gameSetup.inviteIds != null)
    {
      _AddButton("PLAY_TOGETHER", new Vector3(0, -50), _HandleInvitePressed);
    }
    else
    {
      _AddButton("ONLINE_PLAYER_SELECT_JOIN", new Vector3(0, -50), _HandleJoinPressed);

      if(Settings.game.playWithFriends)
      {
        // The friends button reuses the invite handler, so pressing it makes this player the
        // inviter.
        _AddButton("ONLINE_PLAYER_SELECT_FRIENDS", new Vector3(0, -150), _HandleInvitePressed);
      }
    }

    _levelRankInfo = new LevelRankInfo(_container);
    PlayerStats playerStats = SaveDataManager.instance.GetSaveModel<PlayerStats>("PS");
    // The level and progress are worked out from the experience stored in the "PS" save model.
    _levelRankInfo.SetProgressInstant(PlayerLevelManager.instance.GetLevelWithProgress(playerStats.experience));

  }
  
  private void _SetSelectedCharacter()
  {
    // Setting -1 first means the next assignment always goes from -1 to the chosen id, even when
    // the same wizard was picked last time.
    _playerStats.chosenWizardId.value = -1;
    _playerStats.chosenWizardId.value = _GetSelectedWizard();

    LocalAudioEffect gameStartAudio = new LocalAudioEffect("SFX_GAME_START");
    gameStartAudio.Start();

    // Generate a default wizard id for the first player
    Dictionary<int, int> selectedWizardIds = new Dictionary<int, int>();
    selectedWizardIds.Add(0, _playerStats.chosenWizardId.value);
    _gameSetup.selectedWizardIds = selectedWizardIds;
  }

  private void _HandleJoinPressed()
  {
    _SetSelectedCharacter();
    // Join clears any invite mode left from earlier. The game mode data passes the same
    // "ANY"/"NORMAL" values as the invite path.
    _gameSetup.inviteMode = GameSetupData.InviteMode.NONE;
    _LeaveState("GAME_MODE_SELECT", new GameModeSelectStateData("ANY", "NORMAL", _gameSetup));
  }

  private void _HandleInvitePressed()
  {
    _SetSelectedCharacter();
    _gameSetup.inviteMode = GameSetupData.InviteMode.INVITER;
    _LeaveState("GAME_MODE_SELECT", new GameModeSelectStateData("ANY", "NORMAL", _gameSetup));
  }

  private void _HandleAcceptInvitePressed()
  {
    _SetSelectedCharacter();
    // Accepting skips game mode select, so the music is stopped here before entering the lobby.
    new MusicStopEffect(null, true).Start();
    _LeaveState("ONLINE_LOBBY", _gameSetup);
  }
  
}
