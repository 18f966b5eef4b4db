/*
 * Builds the multiplayer race world with id RACE and appends it to a caller-supplied list. Easy,
 * Normal and Pro each get a race game mode factory created from their own factory class. Easy and
 * Normal share one backgrounds factory of race background and foreground. Pro gets a factory of
 * the Pro background and Pro foreground.
 */
using System;
using System.Collections.Generic;

public class InitMultiplayerRaceModeCommand : AbstractCommand 
{
    /// <summary>
    /// Kept by reference; Execute mutates the caller's list instead of returning a world.
    /// </summary>
    private List<SelectModel> _localMultiPlayerWorlds;

    public InitMultiplayerRaceModeCommand(List<SelectModel> localMultiPlayerWorlds) : base()
    {
        _localMultiPlayerWorlds = localMultiPlayerWorlds;
    }

	public override void Execute()
	{
        RaceGameModeFactory localMultiPlayerRaceEasyGameModeFactory = new MultiplayerRaceModeEasyFactory().Create();
        RaceGameModeFactory localMultiPlayerRaceNormalGameModeFactory = new MultiplayerRaceModeNormalFactory().Create();
        RaceGameModeFactory localMultiPlayerRaceProGameModeFactory = new MultiplayerRaceModeProFactory().Create();
        BackgroundsFactory backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(RaceBackground), typeof(RaceForeground) });
        BackgroundsFactory backgroundsFactoryPro = new BackgroundsFactory(new Type[] { typeof(RaceProBackground), typeof(RaceProForeground) });

        string localMultiPlayerRaceWorldId = "RACE";
        string localMultiPlayerRaceWorldModelType = "MRW";
        string localMultiPlayerRaceWorldTitle = "Race World";
        WorldModel localMultiPlayerRaceWorldModel = new WorldModel(localMultiPlayerRaceWorldId, localMultiPlayerRaceWorldModelType, localMultiPlayerRaceWorldTitle,
            new List<SelectModel> 
            { 
                new MultiplayerGameModeModel("RACE_EASY", "Race Easy", localMultiPlayerRaceEasyGameModeFactory, backgroundsFactory, "EASY", "MULTIPLAYER_RACE_EASY"),
                new MultiplayerGameModeModel("RACE_NORMAL", "Race Normal", localMultiPlayerRaceNormalGameModeFactory, backgroundsFactory, "NORMAL", "MULTIPLAYER_RACE_NORMAL"),
                new MultiplayerGameModeModel("RACE_PRO", "Race Pro", localMultiPlayerRaceProGameModeFactory, backgroundsFactoryPro, "PRO", "MULTIPLAYER_RACE_PRO")
            }, 
            0);

        // Each Execute call appends another RACE world, with no check for one already present.
        _localMultiPlayerWorlds.Add(localMultiPlayerRaceWorldModel);
    }
}
