/*
 * On entry, tells every non-null game controller to start its intro. It also ticks an effect
 * runner each frame, so subclasses can queue their own intro steps on it.
 */
using UnityEngine;
using DG.Tweening;

public class GameModeIntroController : AbstractGameModeController {

	protected EffectRunner _effectRunner;

	public GameModeIntroController () {
		_effectRunner = new EffectRunner();
	}

	public override void Enable (string prevStateName, object data = null) {
		base.Enable (prevStateName, data);

		foreach (AbstractGameController gameController in _gameControllers) {
			if(gameController!=null) {
				gameController.StartIntro();
			}
		}
	}

	public override void Cleanup () {

		if (this._effectRunner != null) {
			this._effectRunner.Cleanup ();
		}
	}

	public override void UpdateController() {
		base.UpdateController ();

		_effectRunner.Update();
	}

}
