/*
 * Forwards animation event names to any subscribers of animationEvent.
 */
using UnityEngine;
using System;

public class AnimationEventHandler : MonoBehaviour
{
	public event Action<string> animationEvent;

	public void HandleAnimationEvent(string eventName)
	{
		if(animationEvent != null)
		{
			animationEvent(eventName);
		}
	}
}
