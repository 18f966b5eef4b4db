/*
 * Stays running until every registered dependee has raised finish, then completes and finishes.
 * Each dependee's finish handler unhooks that dependee, removes it from the list and re-runs
 * _Start. _Start ends the effect only when the list is empty and the effect has started.
 */
using System.Collections.Generic;

public class WaitForFinishEffect : AbstractEffect, IDependentEffect
{
	public WaitForFinishEffect (bool instantIn = false, string targetIn = null) : base (instantIn, targetIn)
	{
		dependeeEffects = new List<AbstractEffect> ();
	}
	public WaitForFinishEffect (AbstractEffect dependeeEffect, bool instantIn = false, string targetIn = null) : base (instantIn, targetIn)
	{
		dependeeEffects = new List<AbstractEffect> ();
		AddDependeeEffect (dependeeEffect);
	}
	public List<AbstractEffect> dependeeEffects { get; private set; }
	protected override void _Cleanup ()
	{
		foreach (AbstractEffect dependeeEffect in dependeeEffects) {
			dependeeEffect.finish -= _HandleFinish;
		}
	}
	public void AddDependeeEffect (AbstractEffect effect)
	{
		dependeeEffects.Add (effect);
		effect.finish += _HandleFinish;
	}
	public override AbstractEffect Clone ()
	{
		return new WaitForFinishEffect (instant, target);
	}
	public override string ToString ()
	{
		if (dependeeEffects != null && dependeeEffects.Count > 0) {
			return string.Format ("WaitForFinishEffect[{0}]", dependeeEffects[0]);
		}
		
		return "WaitForFinishEffect";
	}
	protected override void _Start ()
	{
		// Requiring _started means that a dependee finishing before the start only shrinks the
		// list. With no dependees at all, the effect ends as soon as it starts.
		if (dependeeEffects.Count == 0 && _started == true) {
			_CompleteAndFinish ();
		}
	}
	private void _HandleFinish (AbstractEffect effect)
	{
		effect.finish -= _HandleFinish;
		dependeeEffects.Remove (effect);

		_Start ();
	}
}
