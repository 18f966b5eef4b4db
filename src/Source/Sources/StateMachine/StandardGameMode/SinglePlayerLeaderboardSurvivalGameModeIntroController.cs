/*
 * Queues the ghost ambience without looping, then the change to COUNTDOWN.
 */
using UnityEngine;

public class SinglePlayerLeaderboardSurvivalGameModeIntroController : GameModeIntroController {

	public SinglePlayerLeaderboardSurvivalGameModeIntroController () {}

	public override void Enable (string prevStateName, object data) {
		base.Enable(prevStateName, data);

		_effectRunner.AddEffect(new MusicPlayEffect("AMBIENCE_GHOSTS", "AMBIENT", 1.0f, false, 0f));
		_effectRunner.AddEffect(new DelegateEffect(_HandleIntroComplete));
	}

	private void _HandleIntroComplete () {
		((StateMachineFlowController)_stateFlowController).stateMachine.ChangeState("COUNTDOWN");
	}

}
