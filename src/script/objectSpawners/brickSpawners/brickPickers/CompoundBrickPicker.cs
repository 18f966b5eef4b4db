// @formatter:off
public struct CompoundBrickPickerItem
{
    public IBrickPicker brickPicker;
    /// <summary>
    /// The number of bricks to take from this picker before moving on; zero or less keeps it in use
    /// indefinitely.
    /// </summary>
    public int numBricks;

    public IBrickPickerFactory brickPickerFactory;

    /// <summary>
    /// Leaves brickPicker null so that CompoundBrickPicker builds it from the factory.
    /// </summary>
    public CompoundBrickPickerItem(IBrickPickerFactory brickPickerFactoryIn, int numBricksIn)
    {
        brickPicker = null;
        numBricks = numBricksIn;
        brickPickerFactory = brickPickerFactoryIn;
    }
}

public class CompoundBrickPicker : IBrickPicker
{
    private CompoundBrickPickerItem[] _brickPickerItems;
    private int _currentPickerIndex;
    private int _bricksFromThisPickerCount;
    private bool _repeat;

    public CompoundBrickPicker(CompoundBrickPickerItem[] brickPickerItems, bool repeat)
    {
        // Items are structs copied into a new array, so filling in missing pickers leaves the
        // caller's array unchanged.
        _brickPickerItems = new CompoundBrickPickerItem[brickPickerItems.Length];
        for (int i=0; i < brickPickerItems.Length; i++)
        {
            CompoundBrickPickerItem brickPickerItem = brickPickerItems[i];
            if (brickPickerItem.brickPicker == null)
            {
                brickPickerItem.brickPicker = brickPickerItem.brickPickerFactory.CreateBrickPicker();
            }
            _brickPickerItems[i] = brickPickerItem;
        }
        
        _repeat = repeat;
        _currentPickerIndex = 0;
        _bricksFromThisPickerCount = 0;
    }

    /// <summary>
    /// Walks the items in order and takes numBricks from each. With items A(2) and B(1) and repeat
    /// on, calls yield A, A, B, A and so on. Each picker is reset when it is switched to, and
    /// wrapping starts again at the first item.
    /// </summary>
    public string ChooseBrick()
    {
        // Without repeat, every call after the last item's quota returns null.
        if (_currentPickerIndex >= _brickPickerItems.Length && !_repeat)
        {
            return null;
        }

        string brick = _brickPickerItems[_currentPickerIndex].brickPicker.ChooseBrick();

        _bricksFromThisPickerCount++;

        if (_brickPickerItems[_currentPickerIndex].numBricks > 0 && _bricksFromThisPickerCount >= _brickPickerItems[_currentPickerIndex].numBricks)
        {
            _currentPickerIndex++;

            if (_currentPickerIndex >= _brickPickerItems.Length && _repeat)
            {
                _currentPickerIndex = 0;
                _bricksFromThisPickerCount = 0;

                _brickPickerItems[_currentPickerIndex].brickPicker.ResetBrickPicker();
            }
            else if (_currentPickerIndex < _brickPickerItems.Length)
            {
                _bricksFromThisPickerCount = 0;

                _brickPickerItems[_currentPickerIndex].brickPicker.ResetBrickPicker();
            }
        }

        return brick;
    }

    /// <summary>
    /// Has no effect; the compound's position and count are not rewound.
    /// </summary>
    public void ResetBrickPicker()
    {
    }

    public IBrickPicker Clone()
    {
        // The clone copies the child pickers but not the factories, which the constructor needs
        // only for null pickers; the clone starts again at the first item.
        CompoundBrickPickerItem[] newBrickPickerItems = new CompoundBrickPickerItem[_brickPickerItems.Length];
        for (int i = 0; i < _brickPickerItems.Length; i++)
        {
            CompoundBrickPickerItem brickPickerItem = _brickPickerItems[i];
            newBrickPickerItems[i] = new CompoundBrickPickerItem()
            {
                brickPicker = brickPickerItem.brickPicker.Clone(),
                numBricks = brickPickerItem.numBricks,
            };
        }
        return new CompoundBrickPicker(newBrickPickerItems, _repeat);
    }
}
