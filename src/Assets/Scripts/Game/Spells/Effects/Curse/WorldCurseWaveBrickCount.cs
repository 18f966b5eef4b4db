/*
 * Ends a curse wave after its curses have been applied to _brickCount bricks instead of after a
 * time; the base gets -1 times, so no timer runs.
 */
using System;
using System.Collections.Generic;

public class WorldCurseWaveBrickCount: WorldCurseWave {
	private int _brickCount;
	private int _bricksCursed;

	public WorldCurseWaveBrickCount(WorldCurse[] curses, int brickCount) : base(curses, -1, -1) {
		_brickCount = brickCount;
	}

	public override void Start(AbstractGameController gameController, AbstractGamePlayController gamePlayController, Random random, bool allowCurseEffects = true) {
	  // Reset so that a restarted wave counts from zero.
	  _bricksCursed = 0;
	  
		base.Start(gameController, gamePlayController, random, allowCurseEffects);
	}

  public override WorldCurseWave Clone() {
    WorldCurse[] curses = new WorldCurse[_curses.Length];
    _curses.CopyTo(curses, 0);
    return new WorldCurseWaveBrickCount(curses, _brickCount);
  }

  protected override void _ApplyCurse(bool firstCurse = false) {
  	base._ApplyCurse(firstCurse);

  	// The application made by Start counts as the first: with _brickCount 3, two further spawns
  	// finish the wave. The count rises even when curse effects are off, and a _brickCount below 1
  	// is never matched.
  	_bricksCursed++;
  	if (_bricksCursed == _brickCount) {
  		_done = true;
  	}
  }
}
