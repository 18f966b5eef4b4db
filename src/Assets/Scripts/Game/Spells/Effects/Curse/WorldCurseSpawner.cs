/*
 * Alternates quiet periods with curse waves. The first Update starts a timer of random length;
 * when it completes, a wave is drawn from the current difficulty level and started, and when that
 * wave completes a new timer starts. Each difficulty level supplies up to _MODIFIERS_PER_SET waves
 * before the spawner moves to the next level, and it stays on the last one. curseActivated and
 * curseDeactivated report the running wave number around each wave.
 */
using System;

public class WorldCurseSpawner: IGameControllerInjectable, IGamePlayControllerInjectable, ICleanup, IUpdatable {
  private const int _MODIFIERS_PER_SET = 2;
  
	public	 event Action<int> curseActivated;
	public	 event Action<int> curseDeactivated;

	/// <summary>
	/// Read when each wave starts; false runs the waves without adding their effects.
	/// </summary>
	public	 bool allowCurseEffects;

  private	AbstractGamePlayController _gamePlayController;
  private AbstractGameController _gameController;
  private System.Random _random;
  private WorldCurseWaveDifficultyLevel[] _curseWaveLevels;
  private WorldCurseWaveDifficultyLevel _currentCurseWaveLevel;
  private WorldCurseWave _curseWave;
  private int _timeMin;
  private int _timeMax;
  private	bool _started;
  private Timer _timer;

  private int _difficultyIndex;
  private int _modiferSetCount;

  private int _waveNumber;

  public WorldCurseSpawner(WorldCurseWaveDifficultyLevel[] curseWaveLevels, int timeMin, int timeMax, int seed = 0) {
  	_curseWaveLevels = curseWaveLevels;
  	// A seed of 0 picks a time-seeded Random, and any other seed gives a repeatable sequence.
  	if (seed == 0) {
  		_random = new System.Random();
  	} else {
	  	_random = new System.Random(seed);
  	}
  	_timeMin = timeMin;
  	// Both checks run in the constructor, so a bad range fails at creation and not at the first
  	// draw.
  	if (_timeMin <= 0) {
  		throw new Exception("timeMin should be higher than 0!");
  	}
  	_timeMax = timeMax;
  	if (_timeMax < _timeMin) {
  		throw new Exception("timeMax should be equal to or higher than timeMin!");
  	}
  	_curseWave = null;
  	
  	_difficultyIndex = 0;
  	_waveNumber = 0;
  }

  public void Cleanup() {
  	_CleanupTimer();
  }
  
  private void _CleanupCurrentCurseWave() {
  	if (_curseWave != null) {
  		_curseWave.complete -= _HandleCurseWaveCompleted;
  		_curseWave.Cleanup();
  		_curseWave = null;
  	}
  }
  
  private void _CleanupTimer() {
  	if (_timer != null) {
  		_timer.complete -= _HandleTimerCompleted;
  		_timer = null;
  	}
  }

  public void Update() {
  	if (!_started) {
  		_StartNormalWave();
  		_started = true;
  	}
  	
  	if (_timer != null) {
  		_timer.Update();
  	}
  	
  	if (_curseWave != null) {
  		_curseWave.Update();
  	}
  }

  public void Stop() {
    // A running wave ends through _HandleCurseWaveCompleted, which fires curseDeactivated and
    // starts a new timer. _CleanupTimer then drops that timer, and because _started stays true,
    // later Updates start nothing.
    if (_curseWave != null) {
      _HandleCurseWaveCompleted(_curseWave);
    }

    _CleanupTimer();
  }

  public void SetGameController(AbstractGameController gameController) {
  	_gameController = gameController;
  }
  public void SetGamePlayController(AbstractGamePlayController gamePlayController) {
  	_gamePlayController = gamePlayController;
  }

  private void _StartCurseWave() {
  	// The first wave clones level 0.
  	if (_currentCurseWaveLevel == null) {
  		_StartNewDifficultyLevel();
  	}

    // With three levels, waves 1 and 2 come from level 0 and waves 3 and 4 from level 1. From then
    // on, level 2 is cloned again every two waves. A level holding fewer waves moves on as soon as
    // it runs out.
    if (_modiferSetCount == _MODIFIERS_PER_SET || _currentCurseWaveLevel.IsEmpty()) {
      _difficultyIndex++;
      if (_difficultyIndex >= _curseWaveLevels.Length) {
        _difficultyIndex = _curseWaveLevels.Length - 1;
      }
      _modiferSetCount = 0;
      _StartNewDifficultyLevel();
    }
    _modiferSetCount++;

  	_CleanupCurrentCurseWave();
  	// ChooseWave returns a clone, so the level's stored waves are never started themselves.
  	_curseWave = _currentCurseWaveLevel.ChooseWave(_random);
    _curseWave.complete += _HandleCurseWaveCompleted;
    _curseWave.Start(_gameController, _gamePlayController, _random, allowCurseEffects);
    // The number is raised before curseActivated, and curseDeactivated later reports the same
    // number.
    _waveNumber++;
    
    _OnCurseActivated();
  }

  private void _StartNewDifficultyLevel() {
  	// Cloning keeps the template level in _curseWaveLevels full, so it can be drawn from again
  	// later.
  	_currentCurseWaveLevel = _curseWaveLevels[_difficultyIndex].Clone();
  }
  
  private void _StartNormalWave() {
    _SetNextTime();
  }

  private void _SetNextTime() {
    // System.Random.Next excludes its upper bound, so durations run from _timeMin to _timeMax - 1,
    // or are exactly _timeMin when both are equal.
    _timer = new Timer(_random.Next(_timeMin, _timeMax));
    _timer.complete += _HandleTimerCompleted;
  }

  private void _OnCurseActivated() {
  	if (curseActivated != null) {
  		curseActivated(_waveNumber);
  	}
  }

  private void _OnCurseDeactivated() {
  	if (curseDeactivated != null) {
  		curseDeactivated(_waveNumber);
  	}
  }
  private void _HandleCurseWaveCompleted(WorldCurseWave worldCurseWave) {
  	_CleanupCurrentCurseWave();
  	_OnCurseDeactivated();
    _StartNormalWave();
  }

  private void _HandleTimerCompleted(Timer timer) {
  	_CleanupTimer();
    _StartCurseWave();
  }
}
