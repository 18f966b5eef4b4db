using System;

/// <summary>
/// Makes the world curse spawners of a game mode (the shared agony of survival): every few seconds (timeMin to timeMax)
/// a wave of curses from the difficulty levels hits. All spawners made for one game share one seed, so every player
/// gets the same waves; Reset draws a new seed (seedMin to seedMax) for the next game, and online the host's seed is set.
/// </summary>
public class WorldCurseSpawnerFactory : ISeedable, IResettable
{
    private WorldCurseWaveDifficultyLevel[] _curseWaveLevels;
    private int _timeMin;
    private int _timeMax;
    private int _seedMin;
    private int _seedMax;

    public WorldCurseSpawnerFactory(WorldCurseWaveDifficultyLevel[] curseWaveLevels, int timeMin, int timeMax, int seedMin = 1, int seedMax = int.MaxValue - 1)
    {
        if (seedMin <= 0 || seedMax < seedMin)
        {
            throw new Exception("WorldCurseSpawnerFactory: the seed range should be positive and not empty");
        }

        _curseWaveLevels = curseWaveLevels;
        _timeMin = timeMin;
        _timeMax = timeMax;
        _seedMin = seedMin;
        _seedMax = seedMax;

        Reset();
    }

    public int seed { get; set; }

    public void Reset()
    {
        seed = UnityEngine.Random.Range(_seedMin, _seedMax + 1);
    }

    public WorldCurseSpawner CreateWorldCurseSpawner()
    {
        return new WorldCurseSpawner(_curseWaveLevels, _timeMin, _timeMax, seed);
    }
}
