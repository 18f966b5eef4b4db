/*
 * Builds the single-player race intro sequence. Unless skipped, the wizard flips and raises its
 * cast. The tower scenery moves in. The camera pans up toward the target height, the finish line
 * moves in, and the camera pans back down. The wizard then lowers its cast, flips back and laughs,
 * and after a pause the state changes to COUNTDOWN. When skipping, the tower effect gets the skip
 * flag and the finish line animates in at once. Each optional piece is null-checked.
 */
using UnityEngine;

public class SinglePlayerRaceGameModeIntroController : GameModeIntroController, IBackgroundsInjectable, IInjectable, ISceneryInjectable, IWizardInjectable, IZoomableCameraInjectable {

	private const float _CAMERA_OFFSET = 17.0f;

	private TowerScenery _towerScenery;
	private ZoomableCamera _zoomableCamera;
	private DataModelFloat _targetHeightModel;
	private AbstractWizard _wizard;

	private bool _skipIntroduction;

	private FinishLineSingleBackground _finishLineBackground;

	public SinglePlayerRaceGameModeIntroController (DataModelFloat targetHeightModel, bool skipIntroduction = false) {
		_skipIntroduction = skipIntroduction;
		_targetHeightModel = targetHeightModel;
	}

	public override void Enable (string prevStateName, object data) {
		base.Enable(prevStateName, data);

		// The raise here and the lower later share this condition, so they always come as a pair.
		if (!_skipIntroduction && _wizard != null) {
			_effectRunner.AddEffect(new DelayEffect(0.2f));
			WizardFlipEffect wizardFlipEffect = new WizardFlipEffect();
			wizardFlipEffect.SetWizard(_wizard);
			_effectRunner.AddEffect(wizardFlipEffect);
			_effectRunner.AddEffect(new DelayEffect(0.2f));
			WizardCastOtherAnimationEffect wizardCastOtherAnimationEffect = new WizardCastOtherAnimationEffect(true);
			wizardCastOtherAnimationEffect.SetWizardAnimationController(_wizard.animationController);
			_effectRunner.AddEffect(wizardCastOtherAnimationEffect);
		}


		if (_towerScenery != null) {
			// Queued whether or not the intro is skipped; the skip flag is passed to the effect.
			_effectRunner.AddEffect(new MoveTowerInEffect(_towerScenery, _skipIntroduction));
		}

		if (!_skipIntroduction) {
			// The camera sequence needs both a camera and a finish line; if either is missing, it
			// is dropped as a whole.
			if (_zoomableCamera != null && _finishLineBackground != null) {
				// The pan height is the target minus 17, floored at 0: a target of 30 pans to 13
				// over 1.5 seconds.
				_effectRunner.AddEffect(new MoveCameraUpEffect(_zoomableCamera, Mathf.Max(0.0f, _targetHeightModel.value - _CAMERA_OFFSET), true, 1.5f));
				_effectRunner.AddEffect(new DelayEffect(0.3f));
				_effectRunner.AddEffect(new MoveFinishInEffect(_finishLineBackground));
				_effectRunner.AddEffect(new DelayEffect(0.8f));
				_effectRunner.AddEffect(new MoveCameraDownEffect(_zoomableCamera, true, 0.5513262f));
			}
		} else {
			if (_finishLineBackground != null) {
				// Called directly during Enable, not queued, so it runs before any queued effect.
				_finishLineBackground.AnimateIn(true);
			}
		}

		if (!_skipIntroduction && _wizard != null) {
			WizardCastOtherAnimationEffect wizardCastOtherAnimationEffect = new WizardCastOtherAnimationEffect(false);
			wizardCastOtherAnimationEffect.SetWizardAnimationController(_wizard.animationController);
			_effectRunner.AddEffect(wizardCastOtherAnimationEffect);
			_effectRunner.AddEffect(new DelayEffect(0.3f));
			WizardFlipEffect wizardFlipEffect = new WizardFlipEffect();
			wizardFlipEffect.SetWizard(_wizard);
			_effectRunner.AddEffect(wizardFlipEffect);

			WizardLaughHardEffect wizardLaughHardEffect = new WizardLaughHardEffect();
			wizardLaughHardEffect.SetWizard(_wizard);
			_effectRunner.AddEffect(wizardLaughHardEffect);
		}

		if (!_skipIntroduction) {
			_effectRunner.AddEffect(new DelayEffect(0.2f));
		}
		_effectRunner.AddEffect(new DelegateEffect(_GotoCountdownState));
	}

	public void SetScenery (Scenery[] sceneryCollection) {
		foreach (Scenery scenery in sceneryCollection) {
			// If several tower sceneries are passed, the last one wins.
			if (scenery is TowerScenery) {
				_towerScenery = (TowerScenery)scenery;
			}
		}
	}

	public void SetZoomableCamera (ZoomableCamera zoomableCamera) {
		// Only the first injected camera is kept; later ones are ignored.
		if (_zoomableCamera == null) {
			_zoomableCamera = zoomableCamera;
		}
	}

	public void SetWizard (AbstractWizard wizard) {
		_wizard = wizard;
	}

	public void SetBackgrounds (AbstractBackground[] backgrounds) {
		foreach (AbstractBackground backgroundScenery in backgrounds) {
			// If several finish-line backgrounds are passed, the last one wins.
			if (backgroundScenery is FinishLineSingleBackground) {
				_finishLineBackground = backgroundScenery as FinishLineSingleBackground;
			}
		}
	}

	private void _GotoCountdownState () {
		((StateMachineFlowController)_stateFlowController).stateMachine.ChangeState("COUNTDOWN");
	}

}
