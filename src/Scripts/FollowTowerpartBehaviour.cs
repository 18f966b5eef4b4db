/*
 * Each frame, moves this GameObject onto the target tower part's global position when a target is
 * set.
 */
using UnityEngine;

public class FollowTowerpartBehaviour : MonoBehaviour {

    public TowerPart target;

    private void Update() {

        if (target != null) {
            gameObject.transform.position = target.globalPosition;
        }
    }
}
