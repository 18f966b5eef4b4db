/*
 * The base shake effect does the shaking. Injecting a wizard replaces the shake target with that
 * wizard's GameObject, and Clone copies the shake amount, duration, instant flag and target.
 */
using UnityEngine;

/// <summary>
/// Effect for shaking a wizard.
/// </summary>
public class WizardShakeEffect:AbstractShakeEffect,IWizardInjectable
{
		public WizardShakeEffect(Vector2 shakeAmount,float duration,bool instant=false,string target=null) : base(shakeAmount,duration,instant,target)
		{
		}

		public void SetWizard(AbstractWizard wizard)
		{
				_target=wizard.gameObject;
		}

		public override AbstractEffect Clone ()
		{
				return new WizardShakeEffect(_shakeAmount,_duration,instant,target);
		}
}
