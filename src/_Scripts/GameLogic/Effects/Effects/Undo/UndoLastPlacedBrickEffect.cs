/*
 * Takes the brick stored under BRICK in the effect pipe, shows a poof at its position, publishes
 * that position as TARGET_POSITION and applies a LaserBrickModifier to it. With no stored brick,
 * it does nothing else. Either way, it completes and finishes in the same call without waiting on
 * the modifier.
 */
using UnityEngine;

public class UndoLastPlacedBrickEffect : AbstractEffect, IEffectPipeInjectable, IGameWorldInjectable, IInjectable, ITowerInjectable
{
	private Tower _tower;

	private GameObject _gameWorld;

	private EffectPipe _effectPipe;

	public UndoLastPlacedBrickEffect() : base(false, null)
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

	public override AbstractEffect Clone()
	{
		return new UndoLastPlacedBrickEffect();
	}

	protected override void _Start()
	{
		Brick @object = this._effectPipe.GetObject<Brick>("BRICK");
		if (@object == null)
		{
			this._CompleteAndFinish();
			return;
		}
		// The poof uses the brick's local position inside the game world, while the pipe gets its
		// global position.
		GameObject gameObject = Singleton<ResourceManager>.instance.InstantiateByName("BRICK_SPAWN_POOF", @object.localPosition, this._gameWorld);
		gameObject.SetLayerRecursively(this._gameWorld.layer, WBTools.LayerType.ANY);
		this._effectPipe.SetObject("TARGET_POSITION", @object.globalPosition);
		LaserBrickModifier laserBrickModifier = new LaserBrickModifier(0.75f, 0xABFAFFFFu);
		laserBrickModifier.SetTower(this._tower);
		@object.ApplyModifier(laserBrickModifier);
		this._CompleteAndFinish();
	}
}
