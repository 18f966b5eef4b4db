using System;
using System.Collections.Generic;

public class InitMultiplayerSurvivalModeCommand : AbstractCommand 
{
    private List<SelectModel> _localMultiPlayerWorlds;

    public InitMultiplayerSurvivalModeCommand(List<SelectModel> localMultiPlayerWorlds) : base()
    {
        _localMultiPlayerWorlds = localMultiPlayerWorlds;
    }

	public override void Execute()
	{
        SurvivalGameModeFactory localMultiPlayerSurvivalEasyGameModeFactory = new MultiplayerSurvivalModeEasyFactory().Create();
        SurvivalGameModeFactory localMultiPlayerSurvivalNormalGameModeFactory = new MultiplayerSurvivalModeNormalFactory().Create();
        SurvivalGameModeFactory localMultiPlayerSurvivalProGameModeFactory = new MultiplayerSurvivalModeProFactory().Create();
        BackgroundsFactory backgroundsFactory = new BackgroundsFactory(new Type[] { typeof(SurvivalBackground), typeof(MistForeground) });
        BackgroundsFactory backgroundsFactoryPro = new BackgroundsFactory(new Type[] { typeof(SurvivalProBackground), typeof(MistForeground) });

        string localMultiPlayerSurvivalWorldId = "SURVIVAL";
        string localMultiPlayerSurvivalWorldModelType = "MSW";
        string localMultiPlayerSurvivalWorldTitle = "Survival World";
        WorldModel localMultiPlayerSurvivalWorldModel = new WorldModel(localMultiPlayerSurvivalWorldId, localMultiPlayerSurvivalWorldModelType, localMultiPlayerSurvivalWorldTitle,
            new List<SelectModel> 
            { 
                new MultiplayerGameModeModel("SURVIVAL_EASY", "Survival Easy", localMultiPlayerSurvivalEasyGameModeFactory, backgroundsFactory, "EASY", "MULTIPLAYER_SURVIVAL_EASY"),
                new MultiplayerGameModeModel("SURVIVAL_NORMAL", "Survival Normal", localMultiPlayerSurvivalNormalGameModeFactory, backgroundsFactory, "NORMAL", "MULTIPLAYER_SURVIVAL_NORMAL"),
                new MultiplayerGameModeModel("SURVIVAL_PRO", "Survival Pro", localMultiPlayerSurvivalProGameModeFactory, backgroundsFactoryPro, "PRO", "MULTIPLAYER_SURVIVAL_PRO")
            }, 
            0);

        _localMultiPlayerWorlds.Add(localMultiPlayerSurvivalWorldModel);
	}
}
