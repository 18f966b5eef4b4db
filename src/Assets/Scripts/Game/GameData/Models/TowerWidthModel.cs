/// <summary>
/// Mirrors GameData.towerWidth. After SetGameData, each new width is copied into this model's
/// value, until Cleanup removes the subscription.
/// </summary>
public class TowerWidthModel : AbstractGameDataModelFloat
{
	public TowerWidthModel()
	{
    }

    override public void Cleanup()
    {
        if(_gameData != null)
        {
            _gameData.towerWidth.valueChanged -= _HandleTowerWidthChanged;
        }
    }

    override public void SetGameData(GameData gameData)
    {
        base.SetGameData(gameData);

        _gameData.towerWidth.valueChanged += _HandleTowerWidthChanged;
    }
    
    private void _HandleTowerWidthChanged(float newValue, float prevValue)
    {
        value = newValue;
    }
}
