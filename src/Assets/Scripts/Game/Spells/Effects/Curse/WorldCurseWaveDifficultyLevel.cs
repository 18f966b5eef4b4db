/*
 * Holds the waves of one difficulty level and deals them out at random without repeats. ChooseWave
 * removes its pick and returns a clone of it, and IsEmpty reports when none remain. Clone copies
 * the list but shares the wave objects.
 */
using System;
using System.Collections.Generic;

public class WorldCurseWaveDifficultyLevel {
  private List<WorldCurseWave> _curseWaves;

  public WorldCurseWaveDifficultyLevel(WorldCurseWave[] curseWaves) {
  	_curseWaves = new List<WorldCurseWave>(curseWaves);
  }

  public WorldCurseWave ChooseWave(System.Random _random) {
  	int waveIndex = _random.Next(0, _curseWaves.Count);
  	WorldCurseWave curseWave = _curseWaves[waveIndex];
  	_curseWaves.RemoveAt(waveIndex);
  	return curseWave.Clone();
  }

  public bool IsEmpty() {
  	return _curseWaves.Count == 0;
  }
  
  public WorldCurseWaveDifficultyLevel Clone() {
  	return new WorldCurseWaveDifficultyLevel(_curseWaves.ToArray());
  }
}
