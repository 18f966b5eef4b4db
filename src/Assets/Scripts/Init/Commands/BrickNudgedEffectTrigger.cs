using System;

public class BrickNudgedEffectTrigger : AbstractEffectTriggerListener, IGamePlayControllerInjectable, IInjectable
{
	private AbstractGamePlayController _gamePlayController;

	private Brick _nudgedBrick;

	public BrickNudgedEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override void Cleanup()
	{
		if (this._gamePlayController != null)
		{
			this._gamePlayController.nudgeBrick -= new Action<Brick>(this._HandleBrickNudged);
		}
	}

	public void SetGamePlayController(AbstractGamePlayController gamePlayController)
	{
		this.Cleanup();
		this._gamePlayController = gamePlayController;
		this._gamePlayController.nudgeBrick += new Action<Brick>(this._HandleBrickNudged);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new BrickNudgedEffectTrigger(this._GetClonedEffects());
	}

	protected override void _InjectEffect(IInjectable effect)
	{
		if (effect is IBrickInjectable)
		{
			((IBrickInjectable)effect).SetBrick(this._nudgedBrick);
		}
	}

	private void _HandleBrickNudged(Brick brick)
	{
		this._nudgedBrick = brick;
		this._Trigger();
	}
}
