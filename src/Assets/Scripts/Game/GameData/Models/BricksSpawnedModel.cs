/// <summary>
/// Mirrors GameData.bricksSpawned into this model's own value. SetGameData subscribes to the
/// source's valueChanged event, and each new count is copied across. Cleanup unsubscribes, and does
/// nothing if no GameData was ever set.
/// </summary>
public class BricksSpawnedModel : AbstractGameDataModelInt
{
    public BricksSpawnedModel():base()
    {
    }
    
    override public void Cleanup()
    {
        if (_gameData != null)
        {
            _gameData.bricksSpawned.valueChanged -= _HandleBrickCountChanged;
        }
    }
    
    override public void SetGameData(GameData gameData)
    {
        base.SetGameData(gameData);

        // The current source count is not copied on binding, so this model keeps its old value
        // until the source next changes.
        _gameData.bricksSpawned.valueChanged += _HandleBrickCountChanged;
    }
    
    private void _HandleBrickCountChanged(int newValue, int prevValue)
    {
        value = newValue;
    }
}
