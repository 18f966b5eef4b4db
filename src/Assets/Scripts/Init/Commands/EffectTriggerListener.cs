using System;

/// <summary>
/// Plays its effects each time the game play controller raises the named trigger (for example PICKUP_SPELL).
/// </summary>
public class EffectTriggerListener : AbstractEffectTriggerListener, IGamePlayControllerInjectable, IInjectable
{
	private string _triggerName;

	private AbstractGamePlayController _gamePlayController;

	public EffectTriggerListener(string triggerNameIn, params AbstractEffect[] effectsIn) : base(effectsIn)
	{
		this._triggerName = triggerNameIn;
	}

	public override void Cleanup()
	{
		if (this._gamePlayController != null)
		{
			this._gamePlayController.trigger -= new Action<string>(this._HandleTrigger);
		}
	}

	public void SetGamePlayController(AbstractGamePlayController gamePlayController)
	{
		this.Cleanup();
		this._gamePlayController = gamePlayController;
		this._gamePlayController.trigger += new Action<string>(this._HandleTrigger);
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new EffectTriggerListener(this._triggerName, this._GetClonedEffects());
	}

	private void _HandleTrigger(string triggerName)
	{
		if (triggerName == this._triggerName)
		{
			this._Trigger();
		}
	}
}
