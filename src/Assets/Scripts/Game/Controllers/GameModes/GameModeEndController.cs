/*
 * Adds no members to AbstractGameModeController, so this state keeps the base behaviour.
 */
using UnityEngine;


public class GameModeEndController : AbstractGameModeController
{
	public GameModeEndController()
	{
	}
}
