
/*
 * Concrete bask phase. A winning wizard gets a WINNER_TEXT object plus a cast animation with
 * speech. A losing wizard gets a delay, a controller rumble and a tower collapse effect. For a
 * winner baskFinished is raised right after the effects are added; for a loser it is raised only
 * when the collapse effect finishes.
 */
using UnityEngine;

public class GameBaskController : AbstractGameBaskController, ICameraContainerInjectable, IInjectable, IUserInjectable
{
	protected GameObject _cameraContainer;
	protected GameObject _endText;

	private IUser _user;

	private CollapseTowerEffect _collapseTowerEffect;

	public GameBaskController(bool hideHudOnFinish = true) : base(hideHudOnFinish){}
	
	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		// Runs after base.Enable, so the bask effects are already queued when tower physics stops.
		_tower.StopPhysics();
	}
	
	public override void Disable(string nextStateName)
	{
		
		_effectRunner.Clear();
		
		base.Disable(nextStateName);
	}

	private void _CleanupCollapseTowerEffect()
	{
		if (_collapseTowerEffect != null)
		{
			_collapseTowerEffect.finish -= _HandleEffectsComplete;
			_collapseTowerEffect = null;
		}

	}
	
	public void SetCameraContainer(GameObject cameraContainer)
	{
		_cameraContainer = cameraContainer;
	}

	public override void UpdateController()
	{
		if(_endText != null)
		{
			// Keeps the text at _GetEndTextPos, which follows the highest tower value and the
			// wizard's winner flag.
			_endText.transform.localPosition = _GetEndTextPos();
		}
		
		base.UpdateController();
	}

	public override void Inject (IInjectable injectable)
	{
		base.Inject(injectable);

		// Inject this
		if(injectable is ICameraContainerInjectable)
		{
			((ICameraContainerInjectable) injectable).SetCameraContainer(_cameraContainer);
		}

		if(injectable is IUserInjectable)
		{
			((IUserInjectable)injectable).SetUser(_user);
		}
	}
	
	protected override void _DoBaskEffect()
	{
		_ShowWinnerBackground();

		if(!_wizard.winner)
		{
			// The delay reuses the camera lerp constant, 1.5.
			_effectRunner.AddEffect(new DelayEffect(_CAMERA_LERP_SPEED));
			_effectRunner.AddEffect(new TimedControllerRumbleEffect(255, 0, 2, true));
			_collapseTowerEffect = new CollapseTowerEffect(!_wizard.active);
			// Completion goes through _HandleEffectsComplete, which unsubscribes and then raises
			// baskFinished.
			_collapseTowerEffect.finish += _HandleEffectsComplete;
			_effectRunner.AddEffect(_collapseTowerEffect);
		}
		else
		{
			_endText = Singleton<ResourceManager>.instance.InstantiateByName("WINNER_TEXT", _GetEndTextPos(), _gameWorldContainer);
			
			// Put on the foreground layer together with all its children.
			WBTools.SetLayerRecursively(_endText, _foregroundLayer);
			
			_effectRunner.AddEffect(new DelayEffect(0.5f));
			_effectRunner.AddEffect(new WizardCastOtherAnimationEffect(true));
			_effectRunner.AddEffect(new WizardSpeechEffect("CAST_OTHER"));
			_effectRunner.AddEffect(new DelayEffect(_CAMERA_LERP_SPEED));
			_effectRunner.AddEffect(new WizardCastOtherAnimationEffect(false));
			// Raised as soon as the effects above are added to the runner.
			_OnBaskFinished();
		}
	}

	public void SetUser(IUser user)
	{
		_user = user;
	}

	private void _HandleEffectsComplete(AbstractEffect effect)
	{
		_CleanupCollapseTowerEffect();
		_OnBaskFinished();
	}
}
