/// <summary>
/// Int data model that stores the GameData handed to SetGameData for subclasses. It passes false to
/// its base, so assigning an equal value raises no event.
/// </summary>
public abstract class AbstractGameDataModelInt : DataModelInt, IGameDataModel
{
    protected GameData _gameData;
    protected AbstractGameDataModelInt():base(false)
    {
    }

    virtual public void SetGameData(GameData gameData)
    {
        _gameData = gameData;
    }
}
