using System.Collections.Generic;

/// <summary>
/// Fills the online multiplayer game type with its worlds: the local multiplayer worlds (race, survival, puzzle)
/// with the same game modes, so a mode id means the same mode on every peer of a match.
/// </summary>
public class InitOnlineMultiPlayerModeCommand : AbstractCommand
{
    private const string _ONLINE_WORLD_ID_PREFIX = "O";

    private List<SelectModel> _localMultiPlayerWorlds;
    private List<SelectModel> _onlineMultiPlayerWorlds;

    public InitOnlineMultiPlayerModeCommand(List<SelectModel> localMultiPlayerWorlds, List<SelectModel> onlineMultiPlayerWorlds) : base()
    {
        _localMultiPlayerWorlds = localMultiPlayerWorlds;
        _onlineMultiPlayerWorlds = onlineMultiPlayerWorlds;
    }

    public override void Execute()
    {
        foreach (SelectModel selectModel in _localMultiPlayerWorlds)
        {
            WorldModel localWorldModel = selectModel as WorldModel;
            if (localWorldModel == null || localWorldModel.gameModes == null)
            {
                continue;
            }

            // the modes keep the local world as their parent world: its type and backgrounds are the same
            WorldModel onlineWorldModel = new WorldModel(localWorldModel.type, _ONLINE_WORLD_ID_PREFIX + localWorldModel.id, localWorldModel.name,
                new List<SelectModel>(localWorldModel.gameModes),
                0);

            _onlineMultiPlayerWorlds.Add(onlineWorldModel);
        }

        _CommandDone(SUCCESS, null);
    }
}
