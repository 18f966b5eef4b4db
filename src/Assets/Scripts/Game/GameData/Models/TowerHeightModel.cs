/// <summary>
/// Mirrors GameData.towerHeight. After SetGameData, each new height is copied into this model's
/// value, until Cleanup unsubscribes.
/// </summary>
public class TowerHeightModel : AbstractGameDataModelFloat
{
    public TowerHeightModel():base()
	{
	}

    override public void Cleanup()
    {
        if (_gameData != null)
        {
            _gameData.towerHeight.valueChanged -= _HandleTowerHeightChanged;
        }
    }

    override public void SetGameData(GameData gameData)
    {
        base.SetGameData(gameData);

        // The current height is not copied on binding, only the next change.
        _gameData.towerHeight.valueChanged += _HandleTowerHeightChanged;
    }
    
    private void _HandleTowerHeightChanged(float newValue, float prevValue)
    {
        value = newValue;
    }
}
