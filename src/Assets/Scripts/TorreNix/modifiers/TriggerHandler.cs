using System.Collections.Generic;
using UnityEngine;

/* TriggerHandler - counts the colliders that overlap this trigger, leaving out the excluded ones (the brick's own). */
public class TriggerHandler : MonoBehaviour {

	private HashSet<Collider2D>	_overlapping = new HashSet<Collider2D>();
	private List<Collider2D>	_excludedColliders;

	public List<Collider2D>		excludedColliders {
		set {
			_excludedColliders = value;
			_overlapping.RemoveWhere(_IsExcluded);
		}
	}

	public int					numCollisions {
		get {
			_overlapping.RemoveWhere(_IsGone);
			return _overlapping.Count;
		}
	}

	public void Reset() {
		_overlapping.Clear();
	}

	public void OnTriggerEnter2D(Collider2D other) {
		if(other != null && !_IsExcluded(other)) {
			_overlapping.Add(other);
		}
	}

	public void OnTriggerExit2D(Collider2D other) {
		if(other != null) {
			_overlapping.Remove(other);
		}
	}

	public void OnDisable() {
		_overlapping.Clear();
	}

	private bool _IsExcluded(Collider2D other) {
		return _excludedColliders != null && _excludedColliders.Contains(other);
	}

	private bool _IsGone(Collider2D other) {
		return other == null;
	}
}
