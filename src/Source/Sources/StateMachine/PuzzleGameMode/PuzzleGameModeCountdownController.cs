/*
 * Puzzle countdown: shows the message, plays the "Countdown" animation, starts the puzzle music
 * without looping, and then goes to the play state. The message is destroyed either when the
 * animation finishes or on Disable, because the base _DestroyMessage is overridden to do nothing.
 */
using UnityEngine;

public class PuzzleGameModeCountdownController : GameModeCountDownController {
	
	private AnimationEffect _animationEffect;

	public PuzzleGameModeCountdownController () {
	}

	public override void Disable (string nextStateName) {
		base.Disable (nextStateName);
		// Removes the finish handler in case the state is left before the animation finished.
		if (_animationEffect != null) {
			_animationEffect.finish -= _HandleAnimationFinish;
		}
		if (_message != null) {
			GameObject.Destroy(_message);
		}
	}

	protected override void _SetupEffects (GameObject message, Animator animator) {
		_effectRunner.AddEffect(new SetGameObjectActiveEffect(message, true));
		
		// The reference is kept so Disable can unsubscribe from it.
		_animationEffect = new AnimationEffect(animator, "Countdown", "race", null);
		_animationEffect.finish += _HandleAnimationFinish;
		_effectRunner.AddEffect(_animationEffect);
		_effectRunner.AddEffect(new MusicPlayEffect("MUSIC_PUZZLE", "MUSIC", 1.0f, false, 0.0f));
		_effectRunner.AddEffect(new DelegateEffect(_GotoPlayState));
	}

	protected override void _DestroyMessage () {}

	private void _HandleAnimationFinish (AbstractEffect effect) {
		effect.finish -= _HandleAnimationFinish;
		GameObject.Destroy(_message);
	}

}
