/*
 * Builds the selectable mode lists for every game type and registers the game types with the
 * GameTypeAndModeManager singleton before reporting success. Per-mode init commands each receive
 * the list or lists for their game type. An auto-build mode is then assembled whose brick sequence
 * depends on a debug setting. Five game types are registered in all, the fifth wrapping its single
 * mode inside a world.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Set up the data / config for the different types of game, and the modes that the player can choose from
/// </summary>
public class InitGameTypesAndModesCommand : AbstractCommand {
	public InitGameTypesAndModesCommand () : base () {
	}

	override public void Execute () {
		List<SelectModel> multiplayerGameModes = new List<SelectModel> ();
		List<SelectModel> singlePlayerGameModes = new List<SelectModel> ();
		List<SelectModel> onlinePlayerGameModes = new List<SelectModel> ();
		List<SelectModel> singlePlayerLeaderboardGameModes = new List<SelectModel> ();

		// Each mode command is handed the list for its game type; the online command also receives
		// the online list, so it works on both the multiplayer and the online mode lists.
		new InitMultiplayerRaceModeCommand ( multiplayerGameModes ).Execute ();
		new InitMultiplayerSurvivalModeCommand ( multiplayerGameModes ).Execute ();
		new InitMultiPlayerPuzzleModeCommand ( multiplayerGameModes ).Execute ();
		new InitOnlineMultiPlayerModeCommand ( multiplayerGameModes, onlinePlayerGameModes ).Execute ();

		new InitSinglePlayerChallenge1ModeCommand ( singlePlayerGameModes ).Execute ();
		new InitSinglePlayerChallenge2ModeCommand ( singlePlayerGameModes ).Execute ();
		new InitSinglePlayerChallenge3ModeCommand ( singlePlayerGameModes ).Execute ();
		new InitSinglePlayerChallenge4ModeCommand ( singlePlayerGameModes ).Execute ();
		new InitSinglePlayerChallenge5ModeCommand ( singlePlayerGameModes ).Execute ();
		// Leaderboard survival mode goes into its own list, which is registered below as a
		// separate single-player game type.
		new InitSinglePlayerLeaderboardSurvivalModeCommand ( singlePlayerLeaderboardGameModes ).Execute ();

		List<string> bricksList = new List<string> ();

		int autoBuildBrickSet = Settings.debug.autoBuildBricksSet;

		int repeatCount = autoBuildBrickSet == 2 ? 5 : 1; // large set has more bricks of each kind, so we have to repeat a bunch more times for those bricks

		for ( int ii = 0; ii < repeatCount; ii++ ) {
			bricksList.Add ( "BRICK_I" );
			bricksList.Add ( "BRICK_I" );

			if ( autoBuildBrickSet == 1 ) {
				bricksList.Add ( "BRICK_MYSTERY_03" );
				bricksList.Add ( "BRICK_MYSTERY_03" );
				bricksList.Add ( "BRICK_MYSTERY_03" );
			} else {
				bricksList.Add ( "BRICK_O" );
				bricksList.Add ( "BRICK_O" );
				bricksList.Add ( "BRICK_O" );
			}
		}

		// Only the large set appends this tail after the repeated rounds.
		if ( autoBuildBrickSet == 2 ) {
			bricksList.Add ( "BRICK_I" );
			bricksList.Add ( "BRICK_I" );

			bricksList.Add ( "BRICK_MYSTERY_01" );
			bricksList.Add ( "BRICK_MYSTERY_02" );
			bricksList.Add ( "BRICK_MYSTERY_03" );
		}

		GameModeFactory<AutoBuildGameMode> autoBuildGameModeFactory = new GameModeFactory<AutoBuildGameMode> ();
		autoBuildGameModeFactory.floorFactory = new FloorFactory ( "FLOOR_AUTO_BUILD", 12.5f );
		// The list is copied to an array here, so later changes to bricksList would not reach the
		// picker factory.
		autoBuildGameModeFactory.brickPickerFactory = new OrderedNamedBrickPickerFactory ( bricksList.ToArray (), 200 );
		autoBuildGameModeFactory.spellPickerFactory = new InstantSpellPickerFactory ();
		autoBuildGameModeFactory.spellContainerSpawnerFactory = new MoveDownSpellContainerSpawnerFactory ( 0f, 0.5f, 18, 9 );

		// initialise game types, these are then registered with the gametype and mode manager
		GameTypeModel multiPlayerGameTypeModel = new GameTypeModel ( "mp", "MULTIPLAYER_LOCAL", "Local Multiplayer", multiplayerGameModes, "GAME" );
		Singleton<GameTypeAndModeManager>.instance.RegisterGameType ( multiPlayerGameTypeModel );

		GameTypeModel onlineMultiPlayerGameTypeModel = new GameTypeModel ( "om", "MULTIPLAYER_ONLINE", "Online Multiplayer", onlinePlayerGameModes, "ONLINE_LOBBY" );
		Singleton<GameTypeAndModeManager>.instance.RegisterGameType ( onlineMultiPlayerGameTypeModel );

		GameTypeModel singlePlayerGameTypeModel = new GameTypeModel ( "sp", "SINGLE_PLAYER", "Single Player", singlePlayerGameModes, "GAME" );
		Singleton<GameTypeAndModeManager>.instance.RegisterGameType ( singlePlayerGameTypeModel );

		GameTypeModel leaderboardSinglePlayerGameTypeModel = new GameTypeModel ( "splb", "SINGLE_PLAYER_LEADERBOARD", "Single Player Leaderboard", singlePlayerLeaderboardGameModes, "GAME" );
		Singleton<GameTypeAndModeManager>.instance.RegisterGameType ( leaderboardSinglePlayerGameTypeModel );

		List<SelectModel> autoBuildGameModes = new List<SelectModel> ();
		autoBuildGameModes.Add ( new GameModeModel ( "AUTO_BUILD", "Auto Build", autoBuildGameModeFactory, new BackgroundsFactory ( new System.Type[] { typeof ( RaceBackground ), typeof ( RaceForeground ) } ) ) );
		WorldModel autoBuildWorld = new WorldModel ( "RACE", "ABW", "Auto Build World", autoBuildGameModes );

		// Unlike the other game types, auto build's selectable item is a WorldModel wrapping the
		// mode list, which adds one level between game type and mode; its id and its second name
		// are both AUTO_BUILD.
		GameTypeModel abwGameTypeModel = new GameTypeModel ( "AUTO_BUILD", "AUTO_BUILD", "Auto Build", new List<SelectModel> () { autoBuildWorld }, "GAME" );
		Singleton<GameTypeAndModeManager>.instance.RegisterGameType ( abwGameTypeModel );

		_CommandDone ( SUCCESS, null );
	}
}
