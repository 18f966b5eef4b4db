/// <summary>
/// Shows in the level select that a level was completed: moves to the level's world, then plays the level complete
/// animation on it. The last of a row of these completes when its animation is done and then saves the user (the
/// levels' seen states); the others complete as soon as their animation starts, so that they all play together.
/// </summary>
public class AnimateLevelCompleteEffect : AbstractEffect, IInjectable, IUserInjectable
{
    private LevelDisplay _levelDisplay;
    private WorldModel _world;
    private SelectModel _level;
    private bool _playAudio;
    private bool _last;
    private IUser _user;

    public AnimateLevelCompleteEffect(LevelDisplay levelDisplay, WorldModel world, SelectModel level, bool playAudio, bool last)
        : base()
    {
        _levelDisplay = levelDisplay;
        _world = world;
        _level = level;
        _playAudio = playAudio;
        _last = last;
    }

    public void SetUser(IUser user)
    {
        _user = user;
    }

    public override AbstractEffect Clone()
    {
        var effect = new AnimateLevelCompleteEffect(_levelDisplay, _world, _level, _playAudio, _last);
        effect.SetUser(_user);
        return effect;
    }

    protected override void _Cleanup()
    {
        if (_levelDisplay != null)
        {
            _levelDisplay.worldMoveComplete -= _HandleWorldMoveComplete;
            _levelDisplay.levelCompleteAnimationComplete -= _HandleLevelCompleteAnimationComplete;
        }

        base._Cleanup();
    }

    protected override void _Start()
    {
        _levelDisplay.worldMoveComplete += _HandleWorldMoveComplete;
        _levelDisplay.GoToWorld(_world);
    }

    private void _HandleWorldMoveComplete()
    {
        _levelDisplay.worldMoveComplete -= _HandleWorldMoveComplete;

        _levelDisplay.levelCompleteAnimationComplete += _HandleLevelCompleteAnimationComplete;
        _levelDisplay.ShowLevelComplete(_world, _level, _playAudio);

        if (!_last)
        {
            _OnComplete();
        }
    }

    private void _HandleLevelCompleteAnimationComplete()
    {
        _levelDisplay.levelCompleteAnimationComplete -= _HandleLevelCompleteAnimationComplete;

        if (_last && _user != null)
        {
            Singleton<SaveDataManager>.instance.SaveUser(_user);
        }

        if (!_completed)
        {
            _OnComplete();
        }
        _OnFinish();
    }
}
