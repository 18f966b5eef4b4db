/*
 * Wraps the base countdown effects: the ghost ambience effect is added to the effect runner before
 * them and the survival music effect after them.
 */
using UnityEngine;
using DG.Tweening;

public class SurvivalModeCountdownController : GameModeCountDownController
{
	public SurvivalModeCountdownController ()
	{
	}
	
	protected override void _SetupEffects (GameObject message, Animator animator)
	{
		_effectRunner.AddEffect(new MusicPlayEffect("AMBIENCE_GHOSTS", "AMBIENT"));
		base._SetupEffects (message, animator);
		_effectRunner.AddEffect(new MusicPlayEffect("MUSIC_SURVIVAL", "MUSIC"));
	}
}
