/*
 * Drives the current brick from fixed scripted move lists instead of a player, one list per brick,
 * cycling through the lists forever. Init builds the lists from the debug brick-set setting and
 * holds the drop input at 1 for the whole session. SetCurrentBrick advances to the next list and
 * issues its first move. Each later move is issued from Update once _nextMove is set, which
 * happens when a rotation or horizontal move is reported to the handlers at the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AutoBuildAIBehavior : AbstractAIBehavior {
	private const float _BRICK_DROP_SPEED = 50f;

	/// <summary>
	/// Each entry is the full move sequence for one brick. Entries are used in order and wrap back
	/// to the start.
	/// </summary>
	private List<String[]> _moveSets;
	/// <summary>
	/// Starts at -1 so the first SetCurrentBrick increments it to 0.
	/// </summary>
	private int _currentMoveSetIndex = -1;
	private int _currentMoveSetMoveIndex;
	private bool _nextMove;

	public AutoBuildAIBehavior() {}

	public override void Init(BrickControl brickControl) {
		base.Init(brickControl);

		_moveSets = new List<String[]>();
		int type = Settings.debug.autoBuildBricksSet;
		// Set 2 repeats the basic block five times and then appends a tail: 5 × 5 + 5 = 30 lists.
		// Any other setting gives 5 lists.
		int stepAmount = type == 2 ? 5 : 1;

		for(var i = 0; i < stepAmount; i++) {
			_moveSets.Add(new String[] {"MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT"});
			_moveSets.Add(new String[] {"MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT"});

			// Set 1 shifts seven steps after a rotation; other sets shift five.
			if(type == 1) {
				_moveSets.Add(new String[] {"ROTATE_LEFT"});
				_moveSets.Add(new String[] {"ROTATE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT"});
				_moveSets.Add(new String[] {"ROTATE_LEFT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT"});
			} else {
				_moveSets.Add(new String[] {"ROTATE_LEFT"});
				_moveSets.Add(new String[] {"ROTATE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT"});
				_moveSets.Add(new String[] {"ROTATE_LEFT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT"});
			}
		}
		if(type == 2) {
			_moveSets.Add(new String[] {"MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT"});
			_moveSets.Add(new String[] {"MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT"});
			// An empty list leaves this brick without moves, because _ExecuteNextMove's length
			// check skips it.
			_moveSets.Add(new String[] {});
			_moveSets.Add(new String[] {"MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT", "MOVE_LEFT"});
			_moveSets.Add(new String[] {"ROTATE_LEFT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT", "MOVE_RIGHT"});
		}

		// Reset to 0 in Cleanup.
		_brickControl.MoveDown(1f);
	}

	public override void Cleanup() {
		_brickControl.MoveDown(0f);

		base.Cleanup();
	}

	public override void Update() {
		if(_nextMove) {
			_ExecuteNextMove();
		}
	}

	public override void SetCurrentBrick(Brick brick) {
		base.SetCurrentBrick(brick);

		// Example: with 5 lists, after index 4 the next brick gets list 0.
		if(++_currentMoveSetIndex >= _moveSets.Count) {
			_currentMoveSetIndex = 0;
		}

		_currentMoveSetMoveIndex = 0;

		_ExecuteNextMove();
	}

	private void _ExecuteNextMove() {
		String[] set = _moveSets[_currentMoveSetIndex];
		// Once the index passes the end of the list, calls do nothing until the next brick resets
		// it.
		if(set != null && _currentMoveSetMoveIndex < set.Length) {
			// Post-increment advances the index even for an unrecognised string, which is skipped
			// without a move.
			String moveType = set[_currentMoveSetMoveIndex++];
			if(moveType == "MOVE_LEFT") {
				_brickControl.MoveHorizontal(-1f);
			} else if(moveType == "MOVE_RIGHT") {
				_brickControl.MoveHorizontal(1f);
			} else if(moveType == "ROTATE_LEFT") {
				_brickControl.Rotate(-1f);
			} else if(moveType == "ROTATE_RIGHT") {
				_brickControl.Rotate(1f);
			}

			// Set moveValue to 0 to stop moving
			_brickControl.MoveHorizontal(0f);
			// Releasing both inputs re-arms BrickControl. MoveHorizontal(0) zeroes its step count,
			// so the next MOVE_* steps at once and Update does not auto-repeat. Rotate(0) clears
			// the last rotate value, so consecutive ROTATE_LEFT entries each rotate.
			_brickControl.Rotate(0f);
		}
	}

	override protected void _HandleRotated(Brick brick, float obj) {
		_nextMove = true;
	}

	override protected void _HandleMovedHorizontal(float obj) {
		_nextMove = true;
	}
}
