/*
 * Hands out brick names in the given order and starts over each time the list runs out. When
 * numBricksToSpawn is positive, it stops after that many names.
 */
using System.Collections.Generic;

// @formatter:off
public class OrderedBrickPicker : IBrickPicker
{
    private string[] _brickNamesInOrder;
    private List<string> _brickNameBag;
    private int _numBricksToSpawn;
    private int _bricksSpawnedCount;

    public OrderedBrickPicker(string[] brickNamesInOrder, int numBricksToSpawn)
    {
        _brickNamesInOrder = brickNamesInOrder;
        _numBricksToSpawn = numBricksToSpawn;
        _bricksSpawnedCount = 0;

        _brickNameBag = new List<string>();
    }

    public string ChooseBrick()
    {
        if (_numBricksToSpawn > 0 && _bricksSpawnedCount >= _numBricksToSpawn)
        {
            return null;
        }

        if (_brickNameBag.Count == 0)
        {
            ResetBrickPicker();
        }

        string brickName = _brickNameBag[0];
        _brickNameBag.RemoveAt(0);
        _bricksSpawnedCount++;

        return brickName;
    }

    /// <summary>
    /// Refills the queue without zeroing the spawn count, so the limit spans resets.
    /// </summary>
    public void ResetBrickPicker()
    {
        _brickNameBag.Clear();
        foreach (string brickName in _brickNamesInOrder)
        {
            _brickNameBag.Add(brickName);
        }
    }

    public IBrickPicker Clone()
    {
        return new OrderedBrickPicker(_brickNamesInOrder, _numBricksToSpawn);
    }
}
