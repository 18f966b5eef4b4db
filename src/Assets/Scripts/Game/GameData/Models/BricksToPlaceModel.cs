/// <summary>
/// Counts the bricks still to place. It starts at the given total and, once bound through
/// SetGameData, recomputes the total minus GameData.brickCount each time that count changes.
/// Cleanup removes the subscription.
/// </summary>
public class BricksToPlaceModel : AbstractGameDataModelInt
{
    private int _brickCount;
    public BricksToPlaceModel(int brickCount)
    {
        _brickCount = brickCount;
        value = _brickCount;
    }

    override public void Cleanup()
    {
        if(_gameData != null)
        {
            _gameData.brickCount.valueChanged -= _HandleBrickCountChanged;
        }
    }

    override public void SetGameData(GameData gameData)
    {
        base.SetGameData(gameData);

        _gameData.brickCount.valueChanged += _HandleBrickCountChanged;
    }

    private void _HandleBrickCountChanged(int newValue, int prevValue)
    {
        // For example, a total of 10 with brickCount changing to 3 gives 7.
        value = _brickCount - newValue;
    }
}
