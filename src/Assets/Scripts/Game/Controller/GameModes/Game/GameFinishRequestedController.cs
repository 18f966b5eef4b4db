/*
 * Adds no members to AbstractStateController, so this state keeps the base behaviour.
 */
using UnityEngine;


public class GameFinishRequestedController : AbstractStateController
{
	public GameFinishRequestedController()
	{
	}
}
