/*
 * Keeps a list of brick effects and gives each one the container object when it is added. It
 * passes Update and FixedUpdate on to every effect. An effect leaves the list when it raises its
 * removed event or when RemoveEffects matches its type. Cleanup unsubscribes from each effect and
 * calls its Cleanup.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrickEffectContainer : ICleanup, IUpdatable
{
	private GameObject _container;
	
	private List<AbstractBrickEffect> _brickEffects = new List<AbstractBrickEffect>();

	
	public BrickEffectContainer(GameObject container)
	{
		_container = container;
	}
	

	public void Cleanup()
	{
		foreach (AbstractBrickEffect brickEffect in _brickEffects)
		{
			brickEffect.removed -= new System.Action<AbstractBrickEffect>(_HandleEffectRemoved);
			brickEffect.Cleanup();
		}
	}

	
	public void AddEffect(AbstractBrickEffect brickEffect)
	{
		// The effect gets the shared container before it is stored, so it has its target object
		// from its first Update.
		brickEffect.container = _container;
		_brickEffects.Add(brickEffect);
		brickEffect.removed += new System.Action<AbstractBrickEffect>(_HandleEffectRemoved);
	}

	
	public void RemoveEffects<T>() where T : AbstractBrickEffect
	{		
		int index = 0;
		// The index only moves on when nothing was removed, because RemoveAt shifts the next
		// effect into the current slot. Without this, adjacent matches would be skipped.
		while (index < _brickEffects.Count)
		{
			if (_brickEffects[index] is T)
			{
				_brickEffects[index].removed -= new System.Action<AbstractBrickEffect>(_HandleEffectRemoved);
				_brickEffects.RemoveAt(index);
			}
			else
			{
				index++;
			}
		}
	}

	
	public void Update()
	{
		for (int i = 0, l = _brickEffects.Count; i < l; i++) 
		{
			var effect = _brickEffects[i];
			effect.Update();
		}
	}

	
	public void FixedUpdate()
	{
		for (int i = 0, l = _brickEffects.Count; i < l; i++) 
		{
			var effect = _brickEffects[i];
			effect.FixedUpdate();
		}
	}

	
	/// <summary>
	/// Runs when an effect raises its removed event. It drops the subscription and the list entry,
	/// so that effect gets no more Update or FixedUpdate calls.
	/// </summary>
	private void _HandleEffectRemoved(AbstractBrickEffect brickEffect)
	{
		brickEffect.removed -= new System.Action<AbstractBrickEffect>(_HandleEffectRemoved);
		_brickEffects.Remove(brickEffect);
	}
}
