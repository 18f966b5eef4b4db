/*
 * Casts scripted curses when their conditions hold, checking only on the first active Update after
 * a brick spawn. A struct moves from the pending list to the used list when it fires. With
 * _reUseCurses, a used struct marked reusable returns to the pending list once EvaluateReUse
 * passes. SetGamePlayController must be called for any check to happen, because the spawnBrick
 * handler is what raises _checkSpells.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptedCurseSpawner: AbstractCurseSpawner, IGamePlayControllerInjectable {
	private List<AbstractCurseSpawnStruct> _curseSpawnStructs;
	private List<AbstractCurseSpawnStruct> _usedCurseSpawnStructs;
	private GameModel _gameModel;
	private AbstractGamePlayController _gamePlayController;
	private bool _checkSpells;
	private	bool _reUseCurses;
	
	public ScriptedCurseSpawner(GameModel gameModel, AbstractCurseSpawnStruct[] curseSpawnStructs, bool reUseCurses) {
		_curseSpawnStructs = new List<AbstractCurseSpawnStruct>(curseSpawnStructs);
		_usedCurseSpawnStructs = new List<AbstractCurseSpawnStruct>();
		_gameModel = gameModel;
		_reUseCurses = reUseCurses;
	}

	public override void Cleanup() {
		if (_gamePlayController != null) {
			_gamePlayController.spawnBrick -= _HandlespawnBrick;
		}
	}

	public override void Update() {
		if (_reUseCurses) {
			// Matches are collected first and moved afterwards, because a List cannot be changed
			// while a foreach walks it.
			List<AbstractCurseSpawnStruct> resetList = new List<AbstractCurseSpawnStruct>();
			foreach (AbstractCurseSpawnStruct curseSpawnStruct in _usedCurseSpawnStructs) {
				if (curseSpawnStruct.reusable && curseSpawnStruct.EvaluateReUse(_gameModel))  {
					resetList.Add(curseSpawnStruct);	
				}
			}
			
			// Re-armed structs go to the end of the pending list and are evaluated in this same
			// Update if a check is due.
			foreach (AbstractCurseSpawnStruct resetStruct in resetList) {
				_usedCurseSpawnStructs.Remove(resetStruct);
				_curseSpawnStructs.Add(resetStruct);
			}
		}
		
		// While the spawner is inactive, _checkSpells stays set, so the check runs on the first
		// Update after it becomes active.
		if(_checkSpells && active) {
			List<AbstractCurseSpawnStruct> removeList = new List<AbstractCurseSpawnStruct>();
			foreach (AbstractCurseSpawnStruct curseSpawnStruct in _curseSpawnStructs) {
				// Several structs can pass in one check, and each casts its own spell in list
				// order.
				if (curseSpawnStruct.Evaluate(_gameModel)) {
					removeList.Add(curseSpawnStruct);
					_OnCastSpell(curseSpawnStruct.spellName);
				}
			}
	
			foreach (AbstractCurseSpawnStruct removeSpawnStruct in removeList) {
				_curseSpawnStructs.Remove(removeSpawnStruct);
				_usedCurseSpawnStructs.Add(removeSpawnStruct);
			}
	
			_checkSpells = false;
		}
	}
	
	public void SetGamePlayController(AbstractGamePlayController gamePlayController) {
		_gamePlayController = gamePlayController;
		_gamePlayController.spawnBrick += _HandlespawnBrick;
	}

	private void _HandlespawnBrick(Brick obj) {
		_checkSpells = true;
	}
}
