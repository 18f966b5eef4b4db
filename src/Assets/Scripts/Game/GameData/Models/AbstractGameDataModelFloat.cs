/// <summary>
/// Float data model that stores the GameData handed to SetGameData, so subclasses can read it or
/// subscribe to it.
/// </summary>
public abstract class AbstractGameDataModelFloat : DataModelFloat, IGameDataModel
{
    protected GameData _gameData;
    protected AbstractGameDataModelFloat()
    {
    }

    virtual public void SetGameData(GameData gameData)
    {
        _gameData = gameData;
    }
}
