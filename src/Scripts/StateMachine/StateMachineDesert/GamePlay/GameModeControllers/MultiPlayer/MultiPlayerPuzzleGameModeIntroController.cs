/*
 * Puzzle intro. After the base starts each controller's intro, it queues on the base runner a
 * half-second pause, the laser background's height line moving in, another pause, and then a
 * switch to the COUNTDOWN state. With skipIntroduction set, the pauses and the move-in are left
 * out and AnimateIn(true) is called on the background directly, so only the state switch is
 * queued.
 */
using UnityEngine;
using DG.Tweening;

class MultiPlayerPuzzleGameModeIntroController : GameModeIntroController, IBackgroundsInjectable {

	private bool _skipIntroduction;
	
	private DesertMultiplayerLaserBackground _laserBackground;

	public MultiPlayerPuzzleGameModeIntroController (bool skipIntroduction = false) {
		_skipIntroduction = skipIntroduction;
	}
	
	public override void Enable (string prevStateName, object data = null) {		
		base.Enable (prevStateName, data);

		if (!_skipIntroduction) {
			_effectRunner.AddEffect (new DelayEffect (0.5f));
		}

		if (!_skipIntroduction) {
			if (_laserBackground != null) {
				_effectRunner.AddEffect (new MoveHeightLineInEffect (_laserBackground));
			}
		} else if (_laserBackground != null) {
			_laserBackground.AnimateIn (true);
		}

		if (!_skipIntroduction) {
			_effectRunner.AddEffect (new DelayEffect (0.5f));
		}

		_effectRunner.AddEffect (new DelegateEffect((DelegateEffect.EffectDelegate)_HandleIntroComplete));
	}

	/// <summary>
	/// Keeps the last DesertMultiplayerLaserBackground found in the array; the field stays null if
	/// there is none.
	/// </summary>
	public void SetBackgrounds(AbstractBackground[] backgrounds) {
		foreach(AbstractBackground background in backgrounds)	{
			if (background is DesertMultiplayerLaserBackground)	{
				_laserBackground = background as DesertMultiplayerLaserBackground;
			}
		}
	}
	
	private void _HandleIntroComplete () {
		_stateFlowController.stateMachine.ChangeState("COUNTDOWN");
	}
}
