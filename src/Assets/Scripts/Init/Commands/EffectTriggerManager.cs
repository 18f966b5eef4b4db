using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the effect trigger listeners registered at start-up by name. A game mode asks for a listener by name for each of
/// its game controllers: the game controller then gets its own copy, which it injects and which plays its effects on it.
/// </summary>
public class EffectTriggerManager : Singleton<EffectTriggerManager>
{
	private Dictionary<string, AbstractEffectTriggerListener> _effectTriggers = new Dictionary<string, AbstractEffectTriggerListener>();

	public EffectTriggerManager()
	{
	}

	public void RegisterEffectTrigger(string triggerName, AbstractEffectTriggerListener effectTrigger)
	{
		if (string.IsNullOrEmpty(triggerName) || effectTrigger == null)
		{
			throw new Exception("RegisterEffectTrigger needs a trigger name and an effect trigger");
		}

		this._effectTriggers[triggerName] = effectTrigger;
	}

	public void AddTriggerListener(string triggerName, AbstractGameController gameController)
	{
		if (!this._effectTriggers.ContainsKey(triggerName))
		{
			throw new Exception("No effect trigger registered with name " + triggerName);
		}

		AbstractEffectTriggerListener effectTrigger = this._effectTriggers[triggerName].Clone();
		effectTrigger.SetEffectable(gameController);
		gameController.Inject(effectTrigger);
	}
}
