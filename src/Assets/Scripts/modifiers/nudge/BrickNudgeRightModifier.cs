/*
 * Nudge modifier fixed to the right; Clone returns a new right nudge.
 */
using UnityEngine;

public class BrickNudgeRightModifier : BrickNudgeModifier, INetworkBrickModifier {
	public BrickNudgeRightModifier() : base(Vector3.right) {
		
	}
	public override AbstractBrickModifier Clone() {
		return new BrickNudgeRightModifier();
	}
}
