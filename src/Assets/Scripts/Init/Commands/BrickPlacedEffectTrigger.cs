using System;

public class BrickPlacedEffectTrigger : AbstractEffectTriggerListener, IGamePlayControllerInjectable, IInjectable
{
	private AbstractGamePlayController _gamePlayController;

	private Brick _placedBrick;

	public BrickPlacedEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override void Cleanup()
	{
		if (this._gamePlayController != null)
		{
			this._gamePlayController.placeBrick -= new Action<Brick>(this._HandleBrickPlaced);
		}
	}

	public void SetGamePlayController(AbstractGamePlayController gamePlayController)
	{
		this.Cleanup();
		this._gamePlayController = gamePlayController;
		this._gamePlayController.placeBrick += new Action<Brick>(this._HandleBrickPlaced);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new BrickPlacedEffectTrigger(this._GetClonedEffects());
	}

	protected override void _InjectEffect(IInjectable effect)
	{
		if (effect is IPlacedBrickInjectable)
		{
			((IPlacedBrickInjectable)effect).SetPlacedBrick(this._placedBrick);
		}
	}

	private void _HandleBrickPlaced(Brick brick)
	{
		this._placedBrick = brick;
		this._Trigger();
	}
}
