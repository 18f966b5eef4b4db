using System;

public class RoofPlacedEffectTrigger : AbstractEffectTriggerListener, IRoofControllerInjectable, IInjectable
{
	private AbstractRoofController _roofController;

	private Brick _roof;

	public RoofPlacedEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override void Cleanup()
	{
		if (this._roofController != null)
		{
			this._roofController.placeBrick -= new Action<Brick>(this._HandleRoofPlaced);
		}
	}

	public void SetRoofController(AbstractRoofController roofController)
	{
		this.Cleanup();
		this._roofController = roofController;
		this._roofController.placeBrick += new Action<Brick>(this._HandleRoofPlaced);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new RoofPlacedEffectTrigger(this._GetClonedEffects());
	}

	protected override void _InjectEffect(IInjectable effect)
	{
		if (effect is IPlacedBrickInjectable)
		{
			((IPlacedBrickInjectable)effect).SetPlacedBrick(this._roof);
		}
	}

	private void _HandleRoofPlaced(Brick roof)
	{
		this._roof = roof;
		this._Trigger();
	}
}
