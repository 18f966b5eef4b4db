/*
 * Spawns a tower piece beside the top of the tower, on a random side, and adds it to the tower's
 * parts. The prefab and vertical offset depend on the world id, which must be 0 or 1 to index the
 * two-entry tables. The spawn position is published as TARGET_POSITION in the effect pipe, and the
 * effect completes and finishes at once.
 */
using System;
using UnityEngine;

public class SpawnTowerPieceEffect : AbstractEffect, IEffectPipeInjectable, IGameControllerInjectable, IGameWorldInjectable, IInjectable, ITowerInjectable, IWorldIdInjectable
{
	private const float _MIN_SPAWN_HEIGHT = 2f;

	private const float _X_OFFSET_MAX = 5f;

	private const float _X_OFFSET_MIN = 3f;

	private static float[] _Y_OFFSET = new float[]
	{
		3f,
		5f
	};

	private static string[] _TOWERPIECES_LEFT = new string[]
	{
		"TOWER_PIECE_LEFT_01",
		"TOWER_PIECE_LEFT_02"
	};

	private static string[] _TOWERPIECES_RIGHT = new string[]
	{
		"TOWER_PIECE_RIGHT_01",
		"TOWER_PIECE_RIGHT_02"
	};

	private Tower _tower;

	private GameObject _gameWorld;

	private EffectPipe _effectPipe;

	private AbstractGameController _gameController;

	private int _worldId;

	public SpawnTowerPieceEffect() : base(false, null)
	{
	}

	public void SetTower(Tower tower)
	{
		this._tower = tower;
	}

	public void SetGameWorld(GameObject gameWorld)
	{
		this._gameWorld = gameWorld;
	}

	public void SetEffectPipe(EffectPipe effectPipe)
	{
		this._effectPipe = effectPipe;
	}

	public void SetGameController(AbstractGameController gameController)
	{
		this._gameController = gameController;
	}

	public void SetWorldId(int worldId)
	{
		this._worldId = worldId;
	}

	public override AbstractEffect Clone()
	{
		return new SpawnTowerPieceEffect();
	}

	protected override void _Start()
	{
		float b = UnityEngine.Random.Range(3f, 5f);
		// Rounds to the nearest 0.5, so 3.7 becomes 3.5. Before the sign flip, the offset can only
		// be 3, 3.5, 4, 4.5 or 5.
		b = Mathf.Round(b * 2f) / 2f;
		b = ((UnityEngine.Random.Range(0f, 1f) > 0.5f) ? b : (-b));
		string prefabName = string.Empty;
		// A negative x offset puts the piece on the left, so the left prefab is used.
		if (b < 0f)
		{
			prefabName = SpawnTowerPieceEffect._TOWERPIECES_LEFT[this._worldId];
		}
		else
		{
			prefabName = SpawnTowerPieceEffect._TOWERPIECES_RIGHT[this._worldId];
		}
		// For example, tower height 1 in world 1 gives y = max(1, 2) + 5 = 7.
		float num = Mathf.Max(this._tower.height, 2f);
		Vector3 vector = new Vector3(b, num + SpawnTowerPieceEffect._Y_OFFSET[this._worldId], 0f);
		Vector3 position = this._gameWorld.transform.TransformPoint(vector);
		TowerPiece towerPart = new TowerPiece(this._gameWorld);
		this._gameController.RequestWorldObject(towerPart, prefabName, position, this._gameWorld.layer, -2);
		this._tower.AddTowerPart(towerPart);
		this._effectPipe.SetObject("TARGET_POSITION", position);
		this._CompleteAndFinish();
	}
}
