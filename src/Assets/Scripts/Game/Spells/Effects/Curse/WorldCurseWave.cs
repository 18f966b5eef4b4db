/*
 * Runs one curse episode. Start adds the opening effects, applies every curse once, adds a resume
 * effect, optionally starts a timer, and listens for brick spawns and replacements. Each later
 * spawn that does not follow a replacement reapplies the curses marked allowMultiple on the next
 * Update. The wave is done when its timer ends or when a subclass sets _done, and Update then
 * raises complete.
 */
using System;
using System.Collections.Generic;

public class WorldCurseWave: ICleanup, IUpdatable {
  public event Action<WorldCurseWave> complete;

  protected WorldCurse[] _curses;

  private AbstractGameController _gameController;
  private AbstractGamePlayController _gamePlayController;
  private System.Random _random;
  private AbstractEffect[] _initialEffects;
  private Timer _timer;
  private bool _ignoreNextBrickSpawn;
	private bool _applyBrickEffectOnNextUpdate;
	private int _timeMin;
	private int _timeMax;
	private bool _allowCurseEffects;

  protected bool _done;

  public WorldCurseWave(WorldCurse[] curses, int timeMinIn, int timeMaxIn) {
    _curses = curses;
    _timeMin = timeMinIn;
    _timeMax = timeMaxIn;
    _InitInitialEffects();
  }

  private void _InitInitialEffects() {
    // These are added in this order before the first curse; the resume effect added after the
    // curse follows the pause at the start.
    _initialEffects = new AbstractEffect[] {
      new PauseBrickControlEffect(false, null),
      new GetCurrentBrickEffect(),
      new ApplyModifierEffect(new ShakeModifier()),
      new MoveBrickToTopEffect(),
      new DelayEffect(1f),
      new RemoveModifierEffect<ShakeModifier>(null),
      new ClearEffectPipeEffect(false, null)
    };
  }

  public void Cleanup() {
    // Start sets the controllers, so a wave that was never started detaches nothing.
    if (_gameController != null) {
      _gamePlayController.spawnBrick -= _HandleBrickSpawned;
      _gamePlayController.replaceBrick -= _HandleBrickReplaced;
    }
    _CleanupTimer();
  }
  
  private void _CleanupTimer() {
  	if (_timer != null) {
  		_timer.complete -= _HandleTimerCompleted;
  		_timer = null;
  	}
  }

  public virtual void Start(AbstractGameController gameController, AbstractGamePlayController gamePlayController, System.Random random, bool allowCurseEffects = true) {
  	_done = false;
  	
  	_allowCurseEffects = allowCurseEffects;
    _gameController = gameController;
    _gamePlayController = gamePlayController;
    _random = random;
    _ApplyInitialEffects();
    // Passing true applies every curse, including those that do not allow multiples.
    _ApplyCurse(true);
    _ApplyInitialCleanupEffects();
    
    // A _timeMin of -1 means no timer, which leaves completion to a subclass.
    if (_timeMin != -1) {
    	// Next excludes _timeMax, so with 3 and 6 the duration is 3, 4 or 5.
    	_timer = new Timer(_random.Next(_timeMin, _timeMax));
    	_timer.complete += _HandleTimerCompleted;
    }
    
    _gamePlayController.spawnBrick += _HandleBrickSpawned;
    _gamePlayController.replaceBrick += _HandleBrickReplaced;
  }
  
  public void Update() {
  	// The timer runs first, so a timer that ends in this Update is reported as complete in the
  	// same Update.
  	if (_timer != null) {
  		_timer.Update();
  	}
  	
  	// Curses for a spawned brick are applied here rather than inside the spawnBrick handler.
  	if (_applyBrickEffectOnNextUpdate) {
  	  _applyBrickEffectOnNextUpdate = false;
  		_ApplyCurse();
  	}

  	// complete is raised on every Update while _done holds, for as long as the owner keeps calling
  	// Update.
  	if (_done) {
  		_OnComplete();
  	}
  }

  public virtual WorldCurseWave Clone() {
    // Only the array is copied, so the WorldCurse objects are shared, while the timer, flags and
    // handlers start fresh in the new wave.
    WorldCurse[] curses = new WorldCurse[_curses.Length];
    _curses.CopyTo(curses, 0);
    return new WorldCurseWave(curses, _timeMin, _timeMax);
  }

  private void _ApplyInitialEffects() {
  	// With curse effects off, Start still times the wave and subscribes to bricks, but nothing is
  	// added to the game controller.
  	if (_allowCurseEffects) {
	    foreach(AbstractEffect effect in _initialEffects) {
	      AbstractEffect clonedEffect = effect.Clone();
	      _gameController.AddSpellEffect(clonedEffect);
	    }
  	}
  }

  protected virtual void _ApplyCurse(bool firstCurse = false) {
  	if (_allowCurseEffects) {
	    foreach(WorldCurse curse in _curses) {
	      if (curse.allowMultiple || firstCurse) {
	        curse.ApplyEffect(_gameController);
	      }
	    }
  	}
  }
  
  private void _ApplyInitialCleanupEffects() {
  	if (_allowCurseEffects) {
  		_gameController.AddSpellEffect(new ResumeBrickControlEffect(false, null));
  	}
  }
  
  private void _OnComplete() {
  	if (complete != null) {
  	  complete(this);
  	}
  }

  private void _HandleTimerCompleted(Timer timer) {
  	_CleanupTimer();
  	_done = true;
  }
  
  protected virtual void _HandleBrickReplaced(Brick brick, bool forced) {
    // The spawn that follows a replacement is skipped, so replacing a brick does not count as a
    // new brick for the curse.
    _ignoreNextBrickSpawn = true;
  }
  
	protected virtual void _HandleBrickSpawned(Brick brick) {
    if (_ignoreNextBrickSpawn) {
      _ignoreNextBrickSpawn = false;
      return;
    }
		
		_applyBrickEffectOnNextUpdate = true;
	}
}
