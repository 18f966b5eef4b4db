/*
 * Spawns line containers that sit _offset above the current tower height and move down, passing
 * the drop speed, the delay and the target height to MoveDownLineSpellContainer.
 */
using UnityEngine;

public class MoveDownSpellContainerSpawner : SpellContainerSpawner {
	private float _dropSpeed;
	private float _initialMoveDownDelay;

	/// <summary>
	/// Passes a maxSpawnCount of 0, which leaves spawning unlimited.
	/// </summary>
	public MoveDownSpellContainerSpawner(TowerHeightModel towerHeightModel, float dropSpeed, float moveDownDelay, float offset): base (towerHeightModel, offset, 0) {
		_dropSpeed = dropSpeed;
		_initialMoveDownDelay = moveDownDelay;
	}
	
	protected override float _GetSpawnYPos() {
		float spawnYPos = _towerHeightModel.value + _offset;
		// _nextSpellContainerHeight is never advanced here, so it stays at _offset and acts as a
		// floor: with offset 5, a tower at 0 gives 5 and a tower at 2 gives 7.
		spawnYPos = Mathf.Max(_nextSpellContainerHeight, spawnYPos);
		
		return spawnYPos;
	}
	
	protected override LineSpellContainer _CreateSpellContainer(GameObject parent, int containerWidth) {
		return new MoveDownLineSpellContainer(_maxHeight, _towerHeightModel, parent, containerWidth, _dropSpeed, _initialMoveDownDelay);
	}
}
