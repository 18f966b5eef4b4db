/*
 * Race countdown: shows the message and plays the "Countdown" animation, which destroys the
 * message when it finishes, then goes to the play state. Entering play starts every configured
 * music track looped before the base transition. The animation event "race" plays a speech sound
 * and writes the localized race text into both countdown labels.
 */
using UnityEngine;
using TMPro;

public class RaceGameModeCountDownController : GameModeCountDownController {

	private MusicStruct[] _musicResources;

	public RaceGameModeCountDownController (MusicStruct[] musicResources = null) {
		_musicResources = musicResources;
	}

	protected override void _SetupEffects (GameObject message, Animator animator) {
		_effectRunner.AddEffect(new SetGameObjectActiveEffect(message, true));
		
		AnimationEffect animationEffect = new AnimationEffect(animator, "Countdown", "race", "PlayComplete");
		animationEffect.finish += _HandleAnimationFinish;
		_effectRunner.AddEffect(animationEffect);
		_effectRunner.AddEffect(new DelegateEffect(_GotoPlayState));
	}

	protected override void _DestroyMessage () {}

	protected override void _GotoPlayState () {
		// With no music resources, which is the constructor default, no track is started.
		if (_musicResources != null) {
			foreach (MusicStruct musicStruct in _musicResources) {
				// Each track starts directly rather than through the effect runner, so all tracks
				// begin together.
				new MusicPlayEffect(musicStruct.resource, "MUSIC", musicStruct.volume, true, 0.0f).Start();
			}
		}
		base._GotoPlayState ();
	}

	private void _HandleAnimationFinish (AbstractEffect effect) {
		effect.finish -= _HandleAnimationFinish;
		GameObject.Destroy(_message);
	}

	protected override void _HandleAnimationEvent (string eventName) {
		base._HandleAnimationEvent (eventName);

		if (eventName == "race") {
			MonoBehaviourSingleton<AudioManager>.instance.PlaySfx("SPEECH_YAY_05");
			TextMeshProUGUI label = this._label;
			string text = LanguageManager.Gets("COUNTDOWN_RACE");
			// The back label and the front label get the same text.
			this._labelBack.text = text;
			label.text = text;
		}
	}

}
