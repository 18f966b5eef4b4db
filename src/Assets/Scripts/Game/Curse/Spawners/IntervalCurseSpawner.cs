/*
 * Casts a random spell from _spells each time more than _interval of accumulated frame time has
 * passed while active, then restarts the count.
 */
using UnityEngine;

public class IntervalCurseSpawner: AbstractCurseSpawner {
	private string[] _spells;
	private float _timeElapsed;
	private float _interval;
	
	public IntervalCurseSpawner(float interval, string[] spells, GameModel gameModel) {
		_spells = spells;
		_interval = interval;
	}

	public override void Cleanup() {
		active = false;
	}

	public override void Update() {
		_timeElapsed += Time.deltaTime;
		// Time keeps accumulating while inactive, so a spell can be cast on the first Update after
		// reactivation.
		if (_timeElapsed > _interval && active) {
			// Unity's integer Random.Range excludes its upper bound, so every index is valid.
			_OnCastSpell(_spells[Random.Range(0, _spells.Length)]);
			_timeElapsed = 0;
		}
	}
}
