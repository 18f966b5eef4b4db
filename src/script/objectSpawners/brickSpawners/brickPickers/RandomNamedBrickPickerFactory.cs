// @formatter:off
/// <summary>
/// Makes pickers that draw bricks at random out of a bag of brick names (the normal bricks when no names are given),
/// each game with its own random order.
/// </summary>
public class RandomNamedBrickPickerFactory : IBrickPickerFactory
{
    private string[] _brickNames;
    private int _seed;
    private int _numBricksToSpawn;

    public RandomNamedBrickPickerFactory(string[] brickNames = null, int seed = -1, int numBricksToSpawn = -1)
    {
        _brickNames = brickNames;
        _seed = seed;
        _numBricksToSpawn = numBricksToSpawn;
    }

    public void Init()
    {
    }

    public IBrickPicker CreateBrickPicker()
    {
        return new RandomBagBrickNamePicker(_GetBrickNames(), _seed, _numBricksToSpawn);
    }

    private string[] _GetBrickNames()
    {
        if (_brickNames != null)
        {
            return _brickNames;
        }

        return BrickHelper.NORMAL_BRICKS;
    }
}
