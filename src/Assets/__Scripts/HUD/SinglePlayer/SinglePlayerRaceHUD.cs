/*
 * Single-player HUD that keeps only the base next-brick view.
 */
using UnityEngine;

public class SinglePlayerRaceHUD : SinglePlayerHUD
{
	public SinglePlayerRaceHUD(GameModel gameModel, Rect viewPort) : base(gameModel, viewPort)
	{
	}
}
