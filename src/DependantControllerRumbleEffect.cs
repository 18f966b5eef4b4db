/*
 * Starts a controller rumble for the injected user and reports complete at once. The rumble keeps
 * going until every effect registered with AddDependeeEffect has raised complete; then it stops
 * the rumble and finishes. Cleanup drops any remaining subscriptions and stops the rumble.
 */
using System;
using System.Collections.Generic;

public class DependantControllerRumbleEffect : AbstractEffect, IDependentEffect, IInjectable, IUserInjectable
{
	private IUser _user;

	private int _bigMotor;

	private int _smallMotor;

	private int _rumbleId;

	public DependantControllerRumbleEffect(int bigMotor, int smallMotor) : base(false, null)
	{
		this._bigMotor = bigMotor;
		this._smallMotor = smallMotor;
		this.dependeeEffects = new List<AbstractEffect>();
	}

	public List<AbstractEffect> dependeeEffects
	{
		get;
		private set;
	}

	protected override void _Cleanup()
	{
		if (this.dependeeEffects != null)
		{
			foreach (AbstractEffect current in this.dependeeEffects)
			{
				current.complete -= new Action<AbstractEffect>(this._HandleComplete);
			}
		}
		MonoBehaviourSingleton<RumbleManager>.instance.StopRumble(this._rumbleId);
		base._Cleanup();
	}

	public void SetUser(IUser user)
	{
		this._user = user;
	}

	/// <summary>
	/// Dependees are not copied, so the clone starts with an empty list.
	/// </summary>
	public override AbstractEffect Clone()
	{
		return new DependantControllerRumbleEffect(this._bigMotor, this._smallMotor);
	}

	public void AddDependeeEffect(AbstractEffect effect)
	{
		this.dependeeEffects.Add(effect);
		effect.complete += new Action<AbstractEffect>(this._HandleComplete);
	}

	protected override void _Start()
	{
		this._rumbleId = MonoBehaviourSingleton<RumbleManager>.instance.StartRumble(this._user, this._bigMotor, this._smallMotor);
		// If no dependee is ever added, the rumble stops only in _Cleanup.
		this._OnComplete();
	}

	private void _HandleComplete(AbstractEffect effect)
	{
		effect.complete -= new Action<AbstractEffect>(this._HandleComplete);
		this.dependeeEffects.Remove(effect);
		// Each dependee is removed as it completes, so finishing happens when the last one does.
		if (this.dependeeEffects.Count == 0)
		{
			MonoBehaviourSingleton<RumbleManager>.instance.StopRumble(this._rumbleId);
			this._OnFinish();
		}
	}
}
