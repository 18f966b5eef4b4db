/// <summary>
/// Setup values that can be frozen. After Lock, writes to brickHorizontalMoveLimit are ignored and
/// the last value stays.
/// </summary>
public class GameSetupModel
{
    private bool _readOnly;

    private float _brickHorizontalMoveLimit;
    public float brickHorizontalMoveLimit
    {
        get
        {
            return _brickHorizontalMoveLimit;
        }

        set
        {
            _SetBrickHorizontalMoveLimit(value);
        }
    }

    public GameSetupModel()
    {
    }
    
    public void Lock()
    {
        _readOnly = true;
    }
    
    private void _SetBrickHorizontalMoveLimit(float value)
    {
        // A locked write is dropped silently. No exception is thrown, so callers get no sign that
        // it was lost.
        if (!_readOnly)
        {
            _brickHorizontalMoveLimit = value;
        }
    }
}
