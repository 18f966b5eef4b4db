/*
 * Plays a spawn sound and adds a new mist object above the tower, placed at least 5 above the
 * highest existing mist. It then completes and finishes at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnMistEffect : AbstractEffect, IForegroundLayerInjectable, IGameControllerInjectable, IGameWorldInjectable, IInjectable, ITowerInjectable
{
	private Tower _tower;

	private int _foregroundLayer;

	private AbstractGameController _gameController;

	private GameObject _gameWorld;

	public SpawnMistEffect() : base(false, null)
	{
	}

	public void SetForegroundLayer(int foregroundLayer)
	{
		this._foregroundLayer = foregroundLayer;
	}

	public void SetTower(Tower tower)
	{
		this._tower = tower;
	}

	public void SetGameController(AbstractGameController gameController)
	{
		this._gameController = gameController;
	}

	public void SetGameWorld(GameObject gameWorld)
	{
		this._gameWorld = gameWorld;
	}

	public override AbstractEffect Clone()
	{
		return new SpawnMistEffect();
	}

	protected override void _Start()
	{
		new AudioEffect("SFX_SPAWN_MIST", 1f, 0f, 1f, false, false, true, true).Start();
		List<Mist> worldObjects = this._gameController.GetWorldObjects<Mist>();
		// Starts far below any real height, so with no mists the result is simply the tower
		// height.
		float num = -2.14748365E+09f;
		foreach (Mist current in worldObjects)
		{
			if (current.localPosition.y > num)
			{
				num = current.localPosition.y;
			}
		}
		// For example, tower height 8 with mists at 6 and 10 gives max(8, 15) = 15 in game-world
		// local space.
		float b = Mathf.Max(this._tower.height, num + 5f);
		Mist mist = new Mist(this._gameWorld, this._gameController);
		Vector3 position = this._gameWorld.transform.TransformPoint(new Vector3(0f, b, 0f));
		// The mist is requested on the injected foreground layer and also registered with the
		// controller.
		this._gameController.RequestWorldObject(mist, "MIST", position, this._foregroundLayer, -2);
		this._gameController.AddWorldObject(mist);
		this._CompleteAndFinish();
	}
}
