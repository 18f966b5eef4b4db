// @formatter:off
/// <summary>
/// Makes pickers that give the brick names in the given order (over again when the list runs out),
/// up to numBricksToSpawn bricks (no limit when that is 0 or less).
/// </summary>
public class OrderedNamedBrickPickerFactory : IBrickPickerFactory
{
    private string[] _brickNames;
    private int _numBricksToSpawn;

    public OrderedNamedBrickPickerFactory(string[] brickNames, int numBricksToSpawn = -1)
    {
        _brickNames = brickNames;
        _numBricksToSpawn = numBricksToSpawn;
    }

    public void Init()
    {
    }

    public IBrickPicker CreateBrickPicker()
    {
        return new OrderedBrickPicker(_brickNames, _numBricksToSpawn);
    }
}
