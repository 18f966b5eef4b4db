/// <summary>
/// For holding id, name and resource name of Difficulty (Easy, Normal, Hard).
/// </summary>
public class DifficultyModel : SelectModel
{
    /// <summary>
    /// Set only by the constructor, where it is the first argument, ahead of the base id, name and
    /// resource name.
    /// </summary>
    public string ExplanationId;
    public DifficultyModel(string ExplanationIdIn, string idIn, string nameIn, string resourceNameIn = null) : base(idIn, nameIn, resourceNameIn)
    {
        this.ExplanationId = ExplanationIdIn;
    }
}

/// <summary>
/// For holding gameType id and type.
/// </summary>
public class GameTypeModel : SelectModel
{
    public const string SINGLE_PLAYER = "sp";
    public const string SINGLE_PLAYER_LEADERBOARD = "splb";
    public const string MULTIPLAYER_LOCAL = "mp";
    public const string MULTIPLAYER_ONLINE = "om";

    /// <summary>
    /// The base resource name is always null for game types.
    /// </summary>
    public GameTypeModel(string idIn, string typeIn, string nameIn, System.Collections.Generic.List<SelectModel> worldsIn, string startStateIn) : base(idIn, nameIn, null)
    {
        this.worlds = worldsIn;
        this.type = typeIn;
        this.startState = startStateIn;
    }
    
    public System.Collections.Generic.List<SelectModel> worlds { get; private set; }
    public string type { get; private set; }
    public string startState { get; private set; }
    
    /// <summary>
    /// The parameter shadows the type property, so the match uses the argument, not this game
    /// type's own type. "ANY" returns every world. The result is a new array, empty when nothing
    /// matches.
    /// </summary>
    public WorldModel[] GetWorldsByType(string type)
    {
        System.Collections.Generic.List<WorldModel> worlds = new System.Collections.Generic.List<WorldModel>();
        // Each item is cast to WorldModel, so a list entry of any other SelectModel type throws
        // InvalidCastException.
        foreach(WorldModel worldModel in this.worlds)
        {
            if(worldModel.type == type || type == "ANY")
            {
                worlds.Add(worldModel);
            }
        }
        return worlds.ToArray();
    }
}

/// <summary>
/// For holding id, name and resource name of item select models.
/// </summary>
public class MenuItemSelectModel : SelectModel
{
    public MenuItemSelectModel(string idIn, string nameIn, string resourceNameIn = null) : base(idIn, nameIn, resourceNameIn){}
}

/// <summary>
/// For holding id, name and resource name of selectable items.
/// </summary>
public class SelectModel
{
    public string id { get; private set; }
    public string name { get; private set; }
    public string resourceName { get; private set; }

    public SelectModel(string idIn, string nameIn, string resourceNameIn = null)
    {
        this.id = idIn;
        this.name = nameIn;
        this.resourceName = resourceNameIn;
    }
}

/// <summary>
/// For holding id, name and resource name of Setting options.
/// </summary>
public class SettingsItemSelectModel : SelectModel
{
    public string iconResourceName;
    /// <summary>
    /// The base resource name is always null; the icon is kept in its own field.
    /// </summary>
    public SettingsItemSelectModel(string idIn, string nameIn, string iconResourceNameIn) : base(idIn, nameIn, null)
    {
        this.iconResourceName = iconResourceNameIn;
    }
}
