/*
 * Queues effects on entry: an optional controls popup, an optional explanation picked by id, and
 * then a step that switches the state machine to the configured next state, which is INTRO by
 * default. Cleanup stops the queue and empties it.
 */
using UnityEngine;
using DG.Tweening;

public class GameModeExplanationController : AbstractGameModeController {

	protected EffectRunner _effectRunner;
	private string _explanationId;
	private string _nextState;
	private bool _skip;
	private bool _showControlsExplanation;

	public GameModeExplanationController (string explanationIdIn, bool showControlsExplanation, string nextState = "INTRO", bool skip = false) {
		_effectRunner = new EffectRunner ();

		_explanationId = explanationIdIn;
		_showControlsExplanation = showControlsExplanation;
		_nextState = nextState;
		_skip = skip;
	}

	public override void Enable (string prevStateName, object data) {
		base.Enable (prevStateName, data);

		if (!_skip && _showControlsExplanation) {
			_effectRunner.AddEffect (new ShowPopupEffect (typeof(ControlsExplanationPopup), _gameControllers));
		}

		// A null id leaves out only the explanation. With skip set to true both popups are
		// dropped, but the state change below is still queued, so the flow moves on either way.
		if (!_skip && _explanationId != null) {
			_effectRunner.AddEffect (new ShowExplanationEffect (_explanationId, _gameControllers));
		}

		_effectRunner.AddEffect (new DelegateEffect((DelegateEffect.EffectDelegate)_GotoIntroState));

	}

	public override void Cleanup () {
		_effectRunner.Cleanup ();
		_effectRunner.Clear ();

		base.Cleanup ();
	}

	private void _GotoIntroState () {
		_stateFlowController.stateMachine.ChangeState(_nextState);
	}
}
