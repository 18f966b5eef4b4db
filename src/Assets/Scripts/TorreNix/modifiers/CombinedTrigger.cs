/*
 * Groups child TriggerHandlers into one trigger. GetCollisions sums their counts and gives 0
 * before Awake, while Reset and excludedColliders forward to each handler and need Awake to have
 * filled the list first.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombinedTrigger : MonoBehaviour {

	private TriggerHandler[]	_children;

	public List<Collider2D>		excludedColliders {
		set {
			_SetExcludedColliders(value);
		}
	}

	public void Awake() {
		_children = GetComponentsInChildren<TriggerHandler>();
	}

	public int GetCollisions() {
		int sum = 0;

		if(_children != null) {
			foreach(TriggerHandler child in _children) {
				sum += child.numCollisions;
			}
		}
		return sum;
	}

	public void Reset() {
		foreach(TriggerHandler child in _children) {
			child.Reset();
		}
	}

	private void _SetExcludedColliders(List<Collider2D> colliders) {
		foreach(TriggerHandler child in _children) {
			child.excludedColliders = colliders;
		}
	}
}
