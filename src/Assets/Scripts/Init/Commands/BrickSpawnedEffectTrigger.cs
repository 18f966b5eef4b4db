using System;

public class BrickSpawnedEffectTrigger : AbstractEffectTriggerListener, IGamePlayControllerInjectable, IInjectable
{
	private AbstractGamePlayController _gamePlayController;

	private Brick _spawnedBrick;

	public BrickSpawnedEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override void Cleanup()
	{
		if (this._gamePlayController != null)
		{
			this._gamePlayController.spawnBrick -= new Action<Brick>(this._HandleBrickSpawned);
		}
	}

	public void SetGamePlayController(AbstractGamePlayController gamePlayController)
	{
		this.Cleanup();
		this._gamePlayController = gamePlayController;
		this._gamePlayController.spawnBrick += new Action<Brick>(this._HandleBrickSpawned);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new BrickSpawnedEffectTrigger(this._GetClonedEffects());
	}

	protected override void _InjectEffect(IInjectable effect)
	{
		if (effect is ISpawnedBrickInjectable)
		{
			((ISpawnedBrickInjectable)effect).SetSpawnedBrick(this._spawnedBrick);
		}
	}

	private void _HandleBrickSpawned(Brick brick)
	{
		this._spawnedBrick = brick;
		this._Trigger();
	}
}
