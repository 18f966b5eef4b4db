/*
 * Fires its effects each time the gameplay controller raises loseBrick. It stores the lost brick
 * and runs _Trigger, and any new effect that implements IPlacedBrickInjectable receives that brick
 * through _InjectEffect. Cleanup unsubscribes from loseBrick.
 */
using System;

public class BrickLostEffectTrigger : AbstractEffectTriggerListener, IGamePlayControllerInjectable, IInjectable
{
	private AbstractGamePlayController _gamePlayController;

	private Brick _placedBrick;

	public BrickLostEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override void Cleanup()
	{
		if (this._gamePlayController != null)
		{
			this._gamePlayController.loseBrick -= new Action<Brick>(this._HandleBrickLost);
		}
	}

	public void SetGamePlayController(AbstractGamePlayController gamePlayController)
	{
		this._gamePlayController = gamePlayController;
		this._gamePlayController.loseBrick += new Action<Brick>(this._HandleBrickLost);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new BrickLostEffectTrigger(this._GetClonedEffects());
	}

	protected virtual void _DoTrigger()
	{
		this._Trigger();
	}

	protected override void _InjectEffect(IInjectable effect)
	{
		if (effect is IPlacedBrickInjectable)
		{
			((IPlacedBrickInjectable)effect).SetPlacedBrick(this._placedBrick);
		}
	}

	private void _HandleBrickLost(Brick brick)
	{
		// Stored before triggering, because _InjectEffect reads this field while the new effects
		// are injected.
		this._placedBrick = brick;
		this._DoTrigger();
	}
}
