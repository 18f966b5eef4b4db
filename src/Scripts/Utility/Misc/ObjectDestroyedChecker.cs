/*
 * Raises objectDestroyed when Unity destroys this component, so other code can react to its
 * removal.
 */
using UnityEngine;

public class ObjectDestroyedChecker : WBMonoBehaviour { 

	public event System.Action objectDestroyed;

	void OnDestroy() {
		if (objectDestroyed != null) {
			objectDestroyed();
		}
	}
}
