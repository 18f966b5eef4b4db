/// <summary>
/// Holds one game's live observable stats: tower height and width, the brick counters and the next
/// brick. Each model is created when GameData is constructed, so subscribers can bind to it
/// straight away.
/// </summary>
public class GameData
{
    public DataModelFloat towerHeight = new DataModelFloat();
    public DataModelInt brickCount = new DataModelInt();
    public DataModelInt bricksDropped = new DataModelInt();
    public DataModelInt bricksPlaced = new DataModelInt();
    public DataModelInt bricksDiscarded = new DataModelInt();
    public DataModelInt bricksSpawned = new DataModelInt();

    public DataModelString nextBrick = new DataModelString();

    public DataModelFloat towerWidth = new DataModelFloat();
}
