/*
 * Builds the multiplayer puzzle world with id PUZZLE and appends it to a list supplied by the
 * caller. Easy, Normal and Pro each get a game mode factory from their own factory class. Easy and
 * Normal share one backgrounds factory of desert sun, background and foreground types. Pro uses
 * the Pro sun and background types with the same foreground.
 */
using System;
using System.Collections.Generic;

public class InitMultiPlayerPuzzleModeCommand : AbstractCommand 
{
    /// <summary>
    /// Shared with the caller by reference; this command only ever adds to it.
    /// </summary>
    private List<SelectModel> _localMultiPlayerWorlds;

    public InitMultiPlayerPuzzleModeCommand(List<SelectModel> localMultiPlayerWorlds) : base()
    {
        _localMultiPlayerWorlds = localMultiPlayerWorlds;
    }

	public override void Execute()
    {
        // Create() is called on each factory class, and its result, not the factory class itself,
        // is what the mode models receive.
        PuzzleGameModeFactory localMultiPlayerPuzzleEasyGameModeFactory = new MultiplayerPuzzleModeEasyFactory().Create();
        PuzzleGameModeFactory localMultiPlayerPuzzleNormalGameModeFactory = new MultiplayerPuzzleModeNormalFactory().Create();
        PuzzleGameModeFactory localMultiPlayerPuzzleProGameModeFactory = new MultiplayerPuzzleModeProFactory().Create();
        BackgroundsFactory backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(DesertBackgroundSun), typeof(DesertBackground), typeof(DesertForeground) });
        BackgroundsFactory backgroundsFactoryPro = new BackgroundsFactory(new Type[] { typeof(DesertProBackgroundSun), typeof(DesertProBackground), typeof(DesertForeground) });

        string localMultiPlayerPuzzleWorldId = "PUZZLE";
        string localMultiPlayerPuzzleWorldModelType = "MPW";
        string localMultiPlayerPuzzleWorldTitle = "Puzzle World";
        WorldModel localMultiPlayerPuzzleWorldModel = new WorldModel(localMultiPlayerPuzzleWorldId, localMultiPlayerPuzzleWorldModelType, localMultiPlayerPuzzleWorldTitle,
            new List<SelectModel> 
            { 
                new MultiplayerGameModeModel("PUZZLE_EASY", "Puzzle Easy", localMultiPlayerPuzzleEasyGameModeFactory, backgroundsFactory, "EASY", "MULTIPLAYER_PUZZLE_EASY"),
                new MultiplayerGameModeModel("PUZZLE_NORMAL", "Puzzle Normal", localMultiPlayerPuzzleNormalGameModeFactory, backgroundsFactory, "NORMAL", "MULTIPLAYER_PUZZLE_NORMAL"),
                new MultiplayerGameModeModel("PUZZLE_PRO", "Puzzle Pro", localMultiPlayerPuzzleProGameModeFactory, backgroundsFactoryPro, "PRO", "MULTIPLAYER_PUZZLE_PRO")
            }, 
            0);

        // No duplicate check: every Execute call appends a new PUZZLE world.
        _localMultiPlayerWorlds.Add(localMultiPlayerPuzzleWorldModel);
    }
}
