/*
 * Tracks tweens per owner object so that all of an owner's tweens can be killed together, and
 * offers a logger for the tweens that are playing.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public static class DoTweenUtil {

	static Dictionary<object, List<DG.Tweening.Tween>> _activeTweens = new Dictionary<object, List<Tween>>();

	// Keeping around potentially useful debugging functions
	public static void LogTweens() {
		List<Tween> tweens = DOTween.PlayingTweens();
		if (tweens != null) {
			foreach (Tween tween in tweens) {
				if (tween.target is GameObject) {
					Debug.Log((tween.target as GameObject).name);
				}
				else if(tween.target is Component) {
					Debug.Log((tween.target as Component).gameObject.name);
				}
				else {
					Debug.Log(tween.target);
				}
			}
		}
	}

	public static void AddTween(this object owner, Tween tween) {
		// The owner is a dictionary key, so it stays referenced until CleanupTweens removes its
		// entry.
		if (!_activeTweens.ContainsKey(owner)) {
			_activeTweens[owner] = new List<Tween>();
		}
		_activeTweens[owner].Add(tween);
	}

	public static void CleanupTweens(this object owner) {
		if (_activeTweens.ContainsKey(owner)) {
			foreach (Tween tween in _activeTweens[owner]) {
				// Tweens already killed or finished are skipped, and Kill(false) stops a tween
				// without jumping to its end state.
				if (tween != null && tween.IsActive()) {
					tween.Kill(false);
				}
			}
			_activeTweens.Remove(owner);
		}
	}
}
