/*
 * Builds the demo's two game types and registers them with GameTypeAndModeManager. Three
 * sub-commands each receive the same multiplayer list. The single-player list gets a challenge
 * world from a sub-command plus four WorldModel entries with empty child lists. Each list is then
 * wrapped in a GameTypeModel with its own id and labels, and "GAME" as the last argument.
 */
using System;
using System.Collections.Generic;

public class InitDemoGameTypesAndModesCommand : AbstractCommand {
	public InitDemoGameTypesAndModesCommand() : base(null, null) { }
    public override void Execute()
    {
        List<SelectModel> multiPlayerGameModes = new List<SelectModel>();
        List<SelectModel> singlePlayerGameModes = new List<SelectModel>();

        // The sub-commands run through Execute directly rather than through a queue, and each is
        // handed the same list instance as the others in its group.
        new InitDemoMultiplayerRaceModeCommand(multiPlayerGameModes).Execute();
		new InitDemoMultiplayerSurvivalModeCommand(multiPlayerGameModes).Execute();
		new InitDemoMultiPlayerPuzzleModeCommand(multiPlayerGameModes).Execute();

		new InitSinglePlayerChallenge1ModeCommand(singlePlayerGameModes).Execute();
		// These four worlds are added after the challenge command has run, so they follow whatever
		// it put in the list.
		singlePlayerGameModes.Add(new WorldModel("ANY", "SW2", "2", new List<SelectModel>(), 11));
		singlePlayerGameModes.Add(new WorldModel("ANY", "SW3", "3", new List<SelectModel>(), 16));
		singlePlayerGameModes.Add(new WorldModel("ANY", "SW4", "4", new List<SelectModel>(), 20));
		singlePlayerGameModes.Add(new WorldModel("ANY", "SW5", "5", new List<SelectModel>(), 35));

		GameTypeModel multiPlayerGameType = new GameTypeModel("mp", "MULTIPLAYER_LOCAL", "Local Multiplayer", multiPlayerGameModes, "GAME");
		// Each type is registered after its list is complete.
		Singleton<GameTypeAndModeManager>.instance.RegisterGameType(multiPlayerGameType);
		GameTypeModel singlePlayerGameType = new GameTypeModel("sp", "SINGLE_PLAYER", "Single Player", singlePlayerGameModes, "GAME");
		Singleton<GameTypeAndModeManager>.instance.RegisterGameType(singlePlayerGameType);
        _CommandDone(SUCCESS, null);
    }
}
