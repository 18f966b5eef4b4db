using System;

public class RoofSpawnedEffectTrigger : AbstractEffectTriggerListener, IRoofControllerInjectable, IInjectable
{
	private AbstractRoofController _roofController;

	private Brick _roof;

	public RoofSpawnedEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override void Cleanup()
	{
		if (this._roofController != null)
		{
			this._roofController.spawnRoof -= new Action<Brick>(this._HandleRoofSpawned);
		}
	}

	public void SetRoofController(AbstractRoofController roofController)
	{
		this.Cleanup();
		this._roofController = roofController;
		this._roofController.spawnRoof += new Action<Brick>(this._HandleRoofSpawned);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new RoofSpawnedEffectTrigger(this._GetClonedEffects());
	}

	protected override void _InjectEffect(IInjectable effect)
	{
		if (effect is ISpawnedBrickInjectable)
		{
			((ISpawnedBrickInjectable)effect).SetSpawnedBrick(this._roof);
		}
	}

	private void _HandleRoofSpawned(Brick roof)
	{
		this._roof = roof;
		this._Trigger();
	}
}
