/*
 * Adds no members to AbstractStateController, so this state keeps the base behaviour.
 */
using UnityEngine;
using DG.Tweening;


public class GameIntroController : AbstractStateController
{
	public GameIntroController()
	{
	}
}
