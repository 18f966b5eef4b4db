/*
 * Relays entry into an animator state to the StateEventHandler on the animator's object, raising
 * the configured event name when both are present.
 */
using UnityEngine;

public class StateEventBehaviour : StateMachineBehaviour
{
	public string stateEnterEventName;

	private Animator _cachedAnimator;
	private StateEventHandler _cachedStateEventHandler;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The handler is looked up again only when a different animator enters. A missing handler
		// stays cached as null until that happens.
		if (_cachedAnimator != animator)
		{
			_cachedAnimator = animator;
			_cachedStateEventHandler = animator.gameObject.GetComponent<StateEventHandler>();
		}
		
		if (_cachedStateEventHandler != null && !string.IsNullOrEmpty(stateEnterEventName))
		{
			_cachedStateEventHandler.EnterState(stateEnterEventName);
		}
	}
}
