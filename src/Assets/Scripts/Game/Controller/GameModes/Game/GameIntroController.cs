using UnityEngine;
using DG.Tweening;

using Vexe.Runtime;

public class GameIntroController : AbstractStateController
{
	public GameIntroController()
	{
	}
}
