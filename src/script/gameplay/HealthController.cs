// @formatter:off
public class HealthController : IInjectable, IDataModel, IGameDataModel, ICleanup
{
    /// <summary>
    /// Seconds after a hit during which further dropped bricks cost no health.
    /// </summary>
    private const float _INVINCIBLE_TIME = 1.5f;

    private DataModelInt _healthModel;
    private DataModelInt _bricksDropped;
    private DataModelBool _invincibleModel;

    /// <summary>
    /// Non-null exactly while the invincibility window runs.
    /// </summary>
    private Timer _healthLostTimer;

    private readonly GameStats _gameStats;

    public HealthController(DataModelInt healthModel, DataModelBool invincibleModel, GameStats gameStats = null)
    {
        _healthModel = healthModel;
        _invincibleModel = invincibleModel;
        _gameStats = gameStats;
    }

    public void Cleanup()
    {
        if (_bricksDropped != null) _bricksDropped.valueChanged -= _HandleBricksDroppedChanged;

        _CleanupHealthTimer();
    }

    private void _CleanupHealthTimer()
    {
        if (_healthLostTimer != null)
        {
            _healthLostTimer.complete -= _HandleHealthLostTimerComplete;
            _healthLostTimer = null;
        }
    }

    public void Update()
    {
        // The timer advances only here, so Update must be called every frame for invincibility to
        // end.
        if (_healthLostTimer != null) _healthLostTimer.Update();
    }

    /// <summary>
    /// Health loss starts only after this subscribes to bricksDropped.
    /// </summary>
    public void SetGameData(GameData gameData)
    {
        _bricksDropped = gameData.bricksDropped;
        _bricksDropped.valueChanged += _HandleBricksDroppedChanged;
    }

    private void _HandleBricksDroppedChanged(int newValue, int oldValue)
    {
        // Any change to the drop counter costs one health unless the timer is running, so two
        // drops within 1.5 seconds cost only 1 health.
        if (_healthLostTimer == null)
        {
            _healthLostTimer = new Timer(_INVINCIBLE_TIME, false);
            _healthLostTimer.complete += _HandleHealthLostTimerComplete;
            _healthModel.value--;
            // gameStats is optional and only mirrors the new health value.
            if (_gameStats != null) _gameStats.health.value = _healthModel.value;

            if (_invincibleModel != null) _invincibleModel.value = true;
        }
    }

    private void _HandleHealthLostTimerComplete(Timer obj)
    {
        // Dropping the timer lets the next hit cost health again.
        _CleanupHealthTimer();

        if (_invincibleModel != null) _invincibleModel.value = false;
    }
}
