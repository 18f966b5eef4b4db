/*
 * Nudge modifier fixed to the left; Clone returns a new left nudge.
 */
using UnityEngine;

public class BrickNudgeLeftModifier : BrickNudgeModifier, INetworkBrickModifier {
	public BrickNudgeLeftModifier() : base(Vector3.left) {

	}
	public override AbstractBrickModifier Clone() {
		return new BrickNudgeLeftModifier();
	}
}
