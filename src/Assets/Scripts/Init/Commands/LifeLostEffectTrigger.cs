using System;
using UnityEngine;

/// <summary>
/// A lost brick that costs the player a life: plays its effects (with the lost brick) when a brick is lost in the same
/// moment that the health model goes down. Bricks lost while the wizard is invincible cost no life and play nothing.
/// </summary>
public class LifeLostEffectTrigger : BrickLostEffectTrigger, IHealthModelInjectable
{
	private DataModelInt _healthModel;

	private bool _lifeLost;

	private float _lifeLostTime;

	public LifeLostEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override void Cleanup()
	{
		base.Cleanup();

		if (this._healthModel != null)
		{
			this._healthModel.valueChanged -= new Action<int, int>(this._HandleHealthChanged);
		}
	}

	public void SetHealthModel(DataModelInt healthModel)
	{
		if (this._healthModel != null)
		{
			this._healthModel.valueChanged -= new Action<int, int>(this._HandleHealthChanged);
		}

		this._healthModel = healthModel;

		if (this._healthModel != null)
		{
			this._healthModel.valueChanged += new Action<int, int>(this._HandleHealthChanged);
		}
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new LifeLostEffectTrigger(this._GetClonedEffects());
	}

	protected override void _DoTrigger()
	{
		// The health goes down first (the dropped brick count changes), then the brick lost event comes in the same frame
		if (this._lifeLost && this._lifeLostTime == Time.time)
		{
			this._lifeLost = false;
			this._Trigger();
		}
	}

	private void _HandleHealthChanged(int newValue, int oldValue)
	{
		if (newValue < oldValue)
		{
			this._lifeLost = true;
			this._lifeLostTime = Time.time;
		}
	}
}
