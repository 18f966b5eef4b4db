/*
 * A world groups selectable game modes. Construction registers a WorldProgressModel under the
 * world id and sets the medal cost, which is zero when the debug all-trials-unlocked setting is
 * on. It also claims each listed mode that has no parent world yet. GetGameModesByType filters
 * those modes by type tag, with ANY matching every mode.
 */
using System.Collections.Generic;

public class WorldModel : SelectModel
{
    public const string QUICK_MATCH = "QuickMatch";

    public string type;
    public bool unlocked;
    public List<SelectModel> gameModes { get; private set; }
    public int medalCost { get; private set; }
    public WorldProgressModel progressModel
    {
        get
        {
            return Singleton<SaveDataManager>.instance.GetSaveModel<WorldProgressModel>(id);
        }
    }

    public WorldModel(string typeIn, string idIn, string nameIn, List<SelectModel> gameModesIn, int medalCostIn = 0) : base(idIn, nameIn)
    {
        // Registration happens before the fields are set, so progressModel resolves as soon as the
        // object exists.
        Singleton<SaveDataManager>.instance.RegisterSaveObject(id, new WorldProgressModel());

        type = typeIn;
        gameModes = gameModesIn;
        medalCost = Settings.debug.allTrialsUnlocked ? 0 : medalCostIn;

        if(gameModes != null)
        {
            // Declaring the loop variable as GameModeModel casts each entry, so a list holding
            // another kind of SelectModel throws here.
            foreach(GameModeModel gameMode in gameModes)
            {
                // A mode already owned by an earlier world keeps its first parent.
                if(gameMode.parentWorld == null)
                {
                    gameMode.parentWorld = this;
                }
            }
        }
    }

    public GameModeModel[] GetGameModesByType(string type)
    {
        List<GameModeModel> gameModesOfType = new List<GameModeModel>();

        foreach (GameModeModel gameMode in gameModes)
        {
            // A null type matches modes whose type is null, such as leaderboard entries, which
            // pass no type.
            if (gameMode.type == type || type == "ANY")
            {
                gameModesOfType.Add(gameMode);
            }
        }

        return gameModesOfType.ToArray();
    }
}
