/// <summary>
/// Plays the wizard's casting animation at the given speed and completes and finishes on the
/// matching animation callback. With castOther true, it turns casting-other on and waits for
/// spellCast. Otherwise it turns casting-other off and waits for spellCastEnd. Each handler unhooks
/// itself and resets the speed to 1.0 before finishing. _Cleanup unhooks both events and also
/// resets the speed, so teardown mid-animation does not leave the controller at the custom speed.
/// </summary>
public class WizardCastOtherAnimationEffect : AbstractEffect, IInjectable, IWizardAnimationControllerInjectable
{
	public WizardCastOtherAnimationEffect (bool castOther, float animationSpeed = 1.0f) : base (false, null)
	{
		_castOther = castOther;
		_animationSpeed = animationSpeed;
	}
	protected override void _Cleanup ()
	{
		if (_wizardAnimationController != null) {
			_wizardAnimationController.spellCast -= _HandleSpellCast;
			_wizardAnimationController.spellCastEnd -= _HandleSpellCastEnd;
			_wizardAnimationController.SetSpeed(1.0f);
		}
	}
	public override AbstractEffect Clone ()
	{
		return new WizardCastOtherAnimationEffect (_castOther, _animationSpeed);
	}
	public void SetWizardAnimationController (WizardAnimationController wizardAnimationController)
	{
		_wizardAnimationController = wizardAnimationController;
	}
	protected override void _Start ()
	{
		_wizardAnimationController.SetSpeed(_animationSpeed);

		if (_castOther) {
			_wizardAnimationController.spellCast += _HandleSpellCast;
			_wizardAnimationController.SetCastingOther(true);
		} else {
			_wizardAnimationController.spellCastEnd += _HandleSpellCastEnd;
			_wizardAnimationController.SetCastingOther(false);
		}
	}
	private void _HandleSpellCast ()
	{
		_wizardAnimationController.spellCast -= _HandleSpellCast;
		_wizardAnimationController.SetSpeed(1.0f);
		_CompleteAndFinish();
	}
	private void _HandleSpellCastEnd ()
	{
		_wizardAnimationController.spellCastEnd -= _HandleSpellCastEnd;
		_wizardAnimationController.SetSpeed(1.0f);
		_CompleteAndFinish();
	}
	private WizardAnimationController _wizardAnimationController;
	private bool _castOther;
	private float _animationSpeed;
}
