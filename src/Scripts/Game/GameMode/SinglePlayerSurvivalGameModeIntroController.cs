/*
 * Queues the survival intro effects in order: ghost ambience, a casting animation, showing the
 * enemy wizard HUD, a 2 s delay, the end of the cast with a hard laugh, a 0.5 s delay, and finally
 * a switch to COUNTDOWN. When skipIntroduction is true, the animations and delays are left out but
 * the ambience, HUD show and state switch remain. The wizard and HUD are injected through the
 * setters, and their effects are skipped when these are null.
 */
using UnityEngine;
using DG.Tweening;

public class SinglePlayerSurvivalGameModeIntroController : GameModeIntroController, IEnemyWizardHUDInjectable, IWizardInjectable
{
	private AbstractWizardHUD _enemyWizardHUD;
	private AbstractWizard _wizard;
	private bool _skipIntroduction;
	
	public SinglePlayerSurvivalGameModeIntroController(bool skipIntroduction = false){
		_skipIntroduction = skipIntroduction;
	}
	
	public override void Enable (string prevStateName, object data)
	{
		base.Enable (prevStateName, data);
		
		_effectRunner.AddEffect(new MusicPlayEffect("AMBIENCE_GHOSTS", "AMBIENT"));
		
		if(!_skipIntroduction && _wizard != null){
			WizardCastOtherAnimationEffect wizardCastOtherAnimationEffect = new WizardCastOtherAnimationEffect(true, 1f);
			wizardCastOtherAnimationEffect.SetWizardAnimationController(_wizard.animationController);
			_effectRunner.AddEffect(wizardCastOtherAnimationEffect);
		}
		
		if(_enemyWizardHUD != null){
			// The skip flag is passed on, so the HUD effect is also told to skip its introduction.
			EnemyWizardHUDShowEffect enemyWizardHUDShowEffect = new EnemyWizardHUDShowEffect(_skipIntroduction);
			enemyWizardHUDShowEffect.SetWizardHUD(_enemyWizardHUD);
			_effectRunner.AddEffect(enemyWizardHUDShowEffect);
		}
	
		if(!_skipIntroduction){
			_effectRunner.AddEffect(new DelayEffect(2f));
		}
		
		if(!_skipIntroduction && _wizard != null){
			WizardCastOtherAnimationEffect wizardCastOtherAnimationEffect = new WizardCastOtherAnimationEffect(false, 1f);
			wizardCastOtherAnimationEffect.SetWizardAnimationController(_wizard.animationController);
			_effectRunner.AddEffect(wizardCastOtherAnimationEffect);
		
			WizardLaughHardEffect wizardLaughHardEffect = new WizardLaughHardEffect();
			wizardLaughHardEffect.SetWizard(_wizard);
			_effectRunner.AddEffect(wizardLaughHardEffect);
		}
		
		if(!_skipIntroduction){
			_effectRunner.AddEffect(new DelayEffect(0.5f));
		}
		
		// Always queued last, so COUNTDOWN is entered only after every earlier effect in the
		// runner.
		_effectRunner.AddEffect(new DelegateEffect(_HandleIntroComplete));
	}
	
	
	public void SetWizardHUD(AbstractWizardHUD wizardHUD){
		_enemyWizardHUD = wizardHUD;
	}
	
	public void SetWizard(AbstractWizard wizard){
		_wizard = wizard;
	}
	
	private void _HandleIntroComplete(){
		_stateFlowController.stateMachine.ChangeState("COUNTDOWN");
	}
}
