/*
 * Single-player menu state with two buttons, trials and leaderboard. Each button picks a game type
 * by name and then leaves through a shared continue step. That step takes the first world and the
 * first game mode of the chosen type and stores the selected wizard for player 0. It then plays a
 * start sound and hands the setup to the next state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class SinglePlayerSelectStateController : AbstractSingleCharacterSelectStateController
{
	public SinglePlayerSelectStateController( string prevStateIn ) : base( prevStateIn )
	{
		_sceneName = "OnlinePlayerSelect";
	}

    protected override void _Init()
    {
		GameObject headerText = _container.FindChildByName( "Header/Text" );
		UILanguageLabel uiLanguageLabel = headerText.GetComponent<UILanguageLabel>();
		uiLanguageLabel.languageID = "STATE_TITLE_SINGLE_PLAYER";

		// Buttons sit 100 units apart vertically, trials above leaderboard.
		_AddButton( "MENU_ITEM_TRIALS", new Vector3( 0f, -50f ), _HandleTrialsPressed );
		_AddButton( "MENU_ITEM_LEADERBOARD", new Vector3( 0f, -150f ), _HandleEndlessPressed );
    }

	private void _Continue( string state )
	{
		// The continue step always uses index 0 of the chosen type's worlds and of that world's
		// game modes, so both lists must be non-empty.
		_gameSetup.world = _gameSetup.gameType.worlds[ 0 ] as WorldModel;
		_gameSetup.gameMode = _gameSetup.world.gameModes[ 0 ] as GameModeModel;

		// Setting -1 first makes the next write differ from the stored value, even when the same
		// wizard is chosen again.
		_playerStats.chosenWizardId.value = -1;
		_playerStats.chosenWizardId.value = _GetSelectedWizard();

		// Key 0 is the single player's slot, mapped to the chosen wizard id.
		_gameSetup.selectedWizardIds = new Dictionary<int, int>()
		{
			{ 0, _playerStats.chosenWizardId.value }
		};

		new LocalAudioEffect( "SFX_GAME_START" ).Start();
		_LeaveState( state, _gameSetup );
	}

	private void _HandleEndlessPressed()
	{
        _gameSetup.gameType = Singleton<GameTypeAndModeManager>.instance.GetGameTypeModelByType( "SINGLE_PLAYER_LEADERBOARD" );
		_Continue( "LEADERBOARD" );
	}

	private void _HandleTrialsPressed()
	{
        _gameSetup.gameType = Singleton<GameTypeAndModeManager>.instance.GetGameTypeModelByType( "SINGLE_PLAYER" );
		_Continue( "SINGLE_PLAYER_LEVEL_SELECT" );
	}
}
