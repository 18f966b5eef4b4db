using System;

public class BrickRotatedEffectTrigger : AbstractEffectTriggerListener, IGamePlayControllerInjectable, IInjectable
{
	private AbstractGamePlayController _gamePlayController;

	private Brick _rotatedBrick;

	public BrickRotatedEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override void Cleanup()
	{
		if (this._gamePlayController != null)
		{
			this._gamePlayController.rotateBrick -= new Action<Brick, float>(this._HandleBrickRotated);
		}
	}

	public void SetGamePlayController(AbstractGamePlayController gamePlayController)
	{
		this.Cleanup();
		this._gamePlayController = gamePlayController;
		this._gamePlayController.rotateBrick += new Action<Brick, float>(this._HandleBrickRotated);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new BrickRotatedEffectTrigger(this._GetClonedEffects());
	}

	protected override void _InjectEffect(IInjectable effect)
	{
		if (effect is IRotatedBrickInjectable)
		{
			((IRotatedBrickInjectable)effect).SetRotatedBrick(this._rotatedBrick);
		}
	}

	private void _HandleBrickRotated(Brick brick, float amount)
	{
		this._rotatedBrick = brick;
		this._Trigger();
	}
}
