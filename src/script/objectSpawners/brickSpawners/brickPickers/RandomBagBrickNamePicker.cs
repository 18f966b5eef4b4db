/*
 * Deals brick names at random without replacement and refills the bag from the full list whenever
 * it empties, so each entry appears once per round of draws. A seed of -1 is replaced by one drawn
 * from a shared static Random and then kept, so Clone replays the same sequence from the start.
 */
using System;
using System.Collections.Generic;

// @formatter:off
public class RandomBagBrickNamePicker : IBrickPicker
{
    private String[] _possibleBrickNames;
    private List<String> _brickNameBag;
    private System.Random _random;
    private int _seed;
    private int _numBricksToSpawn;
    private int _bricksSpawnedCount;

    private static readonly System.Random _RANDOM_SEEDER = new System.Random();

    public RandomBagBrickNamePicker(String[] possibleBrickNames, int seed = -1, int numBricksToSpawn = -1)
    {
        _brickNameBag = new List<String>();
        _seed = seed;
        _possibleBrickNames = possibleBrickNames;
        _numBricksToSpawn = numBricksToSpawn;
        _bricksSpawnedCount = 0;

        if (_seed == -1)
        {
            _seed = _RANDOM_SEEDER.Next();
        }

        _random = new System.Random(_seed);
    }

    public String ChooseBrick()
    {
        //Regenerate possibleBricks if bag is empty
        if (_brickNameBag.Count == 0)
        {
            ResetBrickPicker();
        }

        // The refill comes before this limit check, so a capped picker may refill its bag and
        // still return null.
        if (_numBricksToSpawn > 0 && _bricksSpawnedCount >= _numBricksToSpawn)
        {
            return null;
        }

        //Get random brick
        int randomBrickIndex = _random.Next(_brickNameBag.Count);
        String brickName = _brickNameBag[randomBrickIndex];
        _brickNameBag.RemoveAt(randomBrickIndex);

        _bricksSpawnedCount += 1;

        return brickName;
    }

    public void ResetBrickPicker()
    {
        _brickNameBag.Clear();
        foreach (var name in _possibleBrickNames)
            _brickNameBag.Add(name);
    }

    public IBrickPicker Clone()
    {
        // The clone shares the name array and starts with fresh counters and an empty bag.
        return new RandomBagBrickNamePicker(_possibleBrickNames, _seed, _numBricksToSpawn);
    }
}
