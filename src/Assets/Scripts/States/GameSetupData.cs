using System.Collections.Generic;

/// <summary>
/// What the player has chosen so far, handed from state to state: the game type, the world and mode (or the modes
/// to pick from), the inputs (controller ids) taking part, the wizards, and for online games how the match was made.
/// </summary>
public class GameSetupData
{
    public enum InviteMode
    {
        NONE,
        INVITER,
        INVITEE
    }

    public GameTypeModel gameType;
    public WorldModel world;
    public GameModeModel gameMode;
    public List<GameModeModel> gameModes;

    public string selectedWorld;
    public string selectedType;

    public string[] inputs;
    public int[] wizardIds;
    public Dictionary<int, int> selectedWizardIds;

    public InviteMode inviteMode = InviteMode.NONE;
    public string[] inviteIds;

    public bool retry;
}
