/*
 * Shows the injected wizard's beam, completes when the show finishes and finishes when the hide
 * finishes. The hide starts when the last registered dependee completes. _Cleanup unhooks every
 * handler and, if the beam is still active, hides it with the true flag.
 */
using System.Collections.Generic;

public class WizardBeamUpEffect : AbstractEffect, IDependentEffect, IInjectable, IWizardInjectable
{
	public WizardBeamUpEffect (float animationSpeed = 1.0f) : base (false, "SELF")
	{
		_animationSpeed = animationSpeed;
		dependeeEffects = new List<AbstractEffect>();
	}

	public List<AbstractEffect> dependeeEffects { get; private set; }
	protected override void _Cleanup ()
	{
		foreach (AbstractEffect dependeeEffect in dependeeEffects) {
			dependeeEffect.complete -= _HandleComplete;
		}
		
		if(_wizard != null && _wizard.beamController != null)
		{
			if(_wizard.beamController.active) {
				_wizard.beamController.Hide(true);
			}
			_wizard.beamController.showComplete -= _HandleBeamShowComplete;
			_wizard.beamController.hideComplete -= _HandleBeamHideComplete;
		}
	}
	public void AddDependeeEffect (AbstractEffect effect)
	{
		dependeeEffects.Add (effect);
		effect.complete += _HandleComplete;
	}
	public void SetWizard (AbstractWizard wizard)
	{
		_wizard = wizard;
	}
	public override AbstractEffect Clone ()
	{
		return new WizardBeamUpEffect (_animationSpeed);
	}
	protected override void _Start ()
	{
		// Hooking both events before Show means a completion raised during the Show call still
		// reaches the handlers.
		_wizard.beamController.showComplete += _HandleBeamShowComplete;
		_wizard.beamController.hideComplete += _HandleBeamHideComplete;

		_wizard.beamController.Show (_animationSpeed);
	}
	private void _Stop ()
	{
		if(_wizard != null)
		{
			if(_wizard.beamController != null)
			{
				_wizard.beamController.Hide();
			}
		}
	}
	private void _HandleBeamShowComplete ()
	{
		_wizard.beamController.showComplete -= _HandleBeamShowComplete;
		_OnComplete ();
	}
	private void _HandleBeamHideComplete ()
	{
		_wizard.beamController.hideComplete -= _HandleBeamHideComplete;
		_OnFinish ();
	}
	private void _HandleComplete (AbstractEffect effect)
	{
		dependeeEffects.Remove (effect);
		effect.complete -= _HandleComplete;

		// The last dependee's completion starts the hide, and the hide-complete handler then
		// finishes the effect.
		if (dependeeEffects.Count == 0) {
			_Stop();
		}
	}
	private AbstractWizard _wizard;
	private float _animationSpeed;
	private const string _BEAM_IN_COMPLETE_EVENT_NAME = "BEAM_IN_COMPLETE";
}
