/*
 * Builds the single-player puzzle intro sequence. Unless skipped, the wizard raises its cast and
 * the enemy HUD is shown. After a pause, the laser background moves in. The wizard then lowers its
 * cast and laughs, and after another pause the state changes to COUNTDOWN. Every optional piece is
 * null-checked, so missing injections only drop their own steps. When skipping, the HUD effect
 * still runs with the skip flag, and the laser background is animated in at once.
 */
using UnityEngine;

public class SinglePlayerPuzzleGameModeIntroController : GameModeIntroController, IBackgroundsInjectable, IEnemyWizardHUDInjectable, IInjectable, IWizardInjectable {

	private AbstractWizardHUD _enemyWizardHUD;
	private AbstractWizard _wizard;
	private bool _skipIntroduction;

	private DesertLaserBackground _laserBackground;

	public SinglePlayerPuzzleGameModeIntroController (bool skipIntroduction = false) {
		_skipIntroduction = skipIntroduction;
	}

	public override void Enable (string prevStateName, object data) {
		base.Enable(prevStateName, data);

		// The raise here and the lower later are both guarded by the same condition, so they
		// always come as a pair.
		if (!_skipIntroduction && _wizard != null) {
			WizardCastOtherAnimationEffect wizardCastOtherUpAnimationEffect = new WizardCastOtherAnimationEffect(true);
			wizardCastOtherUpAnimationEffect.SetWizardAnimationController(_wizard.animationController);
			_effectRunner.AddEffect(wizardCastOtherUpAnimationEffect);
		}

		if (_enemyWizardHUD != null) {
			// Queued even when skipping; the skip flag is passed to the effect.
			EnemyWizardHUDShowEffect enemyWizardHUDShowEffect = new EnemyWizardHUDShowEffect(_skipIntroduction);
			enemyWizardHUDShowEffect.SetWizardHUD(_enemyWizardHUD);
			_effectRunner.AddEffect(enemyWizardHUDShowEffect);
		}

		if (!_skipIntroduction) {
			_effectRunner.AddEffect(new DelayEffect(0.5f));
		}

		if (!_skipIntroduction) {
			if (_laserBackground != null) {
				_effectRunner.AddEffect(new MoveHeightLineInEffect(_laserBackground));
			}
		} else {
			if (_laserBackground != null) {
				// Called directly during Enable, not queued, so it runs before any queued effect.
				_laserBackground.AnimateIn(true);
			}
		}

		if (!_skipIntroduction && _wizard != null) {
			WizardCastOtherAnimationEffect wizardCastOtherDownAnimationEffect = new WizardCastOtherAnimationEffect(false);
			wizardCastOtherDownAnimationEffect.SetWizardAnimationController(_wizard.animationController);
			_effectRunner.AddEffect(wizardCastOtherDownAnimationEffect);

			WizardLaughHardEffect wizardLaughHardEffect = new WizardLaughHardEffect();
			wizardLaughHardEffect.SetWizard(_wizard);
			_effectRunner.AddEffect(wizardLaughHardEffect);
		}

		if (!_skipIntroduction) {
			_effectRunner.AddEffect(new DelayEffect(0.5f));
		}
		_effectRunner.AddEffect(new DelegateEffect(_HandleIntroComplete));
	}

	public void SetWizardHUD (AbstractWizardHUD wizardHUD) {
		_enemyWizardHUD = wizardHUD;
	}

	public void SetWizard (AbstractWizard wizard) {
		_wizard = wizard;
	}

	public void SetBackgrounds (AbstractBackground[] backgrounds) {
		foreach (AbstractBackground backgroundScenery in backgrounds) {
			// If several laser backgrounds are passed, the last one wins.
			if (backgroundScenery is DesertLaserBackground) {
				_laserBackground = backgroundScenery as DesertLaserBackground;
			}
		}
	}

	private void _HandleIntroComplete () {
		((StateMachineFlowController)_stateFlowController).stateMachine.ChangeState("COUNTDOWN");
	}

}
