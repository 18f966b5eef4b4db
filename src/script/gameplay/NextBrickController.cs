// @formatter:off
public class NextBrickController : IInjectable, IDataModel, IGameDataModel, ICleanup
{
    private DataModelString _nextBrickModel;
    protected GameData _gameData;

    public NextBrickController(DataModelString nextBrickModel)
    {
        _nextBrickModel = nextBrickModel;
    }

    public void Cleanup()
    {
        // Cleanup before SetGameData has nothing to unsubscribe.
        if (_gameData != null)
        {
            _gameData.nextBrick.valueChanged -= _HandleNextBrickChanged;
        }
    }

    /// <summary>
    /// Subscribing here copies every later nextBrick change into the model given to the
    /// constructor; the current value is not copied.
    /// </summary>
    public void SetGameData(GameData gameData)
    {
        _gameData = gameData;
        _gameData.nextBrick.valueChanged += _HandleNextBrickChanged;
    }

    private void _HandleNextBrickChanged(string newValue, string prevValue)
    {
        _nextBrickModel.value = newValue;
    }
}
