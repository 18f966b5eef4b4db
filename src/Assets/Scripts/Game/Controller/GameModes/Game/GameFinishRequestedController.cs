using UnityEngine;

using Vexe.Runtime;

public class GameFinishRequestedController : AbstractStateController
{
	public GameFinishRequestedController()
	{
	}
}
