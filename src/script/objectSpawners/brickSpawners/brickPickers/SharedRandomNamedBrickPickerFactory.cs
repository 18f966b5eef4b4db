// @formatter:off
/// <summary>
/// Makes random bag pickers that all share one seed, so every player of a match gets the same bricks in the same
/// order. A new seed is drawn for each match (Reset) unless a fixed one was given; online the host sends its seed
/// to the other players (ISeedable).
/// </summary>
public class SharedRandomNamedBrickPickerFactory : IBrickPickerFactory, ISeedable, IResettable
{
    private string[] _brickNames;
    private int _fixedSeed;
    private int _numBricksToSpawn;
    private int _seed;

    public int seed
    {
        get { return _seed; }
        set { _seed = value; }
    }

    public SharedRandomNamedBrickPickerFactory(string[] brickNames = null, int seed = -1, int numBricksToSpawn = -1)
    {
        _brickNames = brickNames;
        _fixedSeed = seed;
        _numBricksToSpawn = numBricksToSpawn;
        _seed = seed;
    }

    public void Init()
    {
        if (_seed == -1)
        {
            Reset();
        }
    }

    public void Reset()
    {
        _seed = _fixedSeed != -1 ? _fixedSeed : UnityEngine.Random.Range(0, int.MaxValue);
    }

    public IBrickPicker CreateBrickPicker()
    {
        if (_seed == -1)
        {
            Reset();
        }

        return new RandomBagBrickNamePicker(_brickNames != null ? _brickNames : BrickHelper.NORMAL_BRICKS, _seed, _numBricksToSpawn);
    }
}
