/*
 * Raises stateEnter with the name of each entered animator state.
 */
using UnityEngine;
using System;

public class StateEventHandler : MonoBehaviour
{
	public event Action<string> stateEnter;

	public void EnterState(string state)
	{
		if (stateEnter != null)
		{
			stateEnter(state);
		}
	}
}
