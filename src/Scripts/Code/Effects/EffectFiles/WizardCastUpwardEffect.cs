/*
 * Plays a wizard cast as a chained compound effect: the cast-start animation, speech and pauses of
 * brick and spell control run first, and all of them are forced instant. The cast-start
 * animation's complete event adds the beam-up and the cast sound. The beam's complete event
 * completes this effect, and its finish event adds the cast-end animation and the resumes of both
 * controls, then finishes. If cleanup comes between start and finish, the end animation and
 * resumes are started directly, so control is not left paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class WizardCastUpwardEffect : AbstractCompoundEffect, IDependentEffect
{		
	private PauseBrickControlEffect _pauseBrickControlEffect;
	private ResumeBrickControlEffect _resumeBrickControlEffect;
        
	private PauseSpellControlEffect _pauseSpellControlEffect;
	private ResumeSpellControlEffect _resumeSpellControlEffect;

	private AbstractEffect _castAnimStartEffect;
	private WizardBeamUpEffect _beamUpEffect;
	private AbstractEffect _castAnimEndEffect;

	private AbstractEffect _castAudioEffect;

	private WizardSpeechEffect _wizardSpeechEffect;

	private float _startAnimationSpeed;
	private float _endAnimationSpeed;

	private bool _instantComplete;

	public WizardCastUpwardEffect(float startAnimationSpeed = 1f, float endAnimationSpeed = 1f,bool instantComplete=false)
		: base (null)
	{
		_startAnimationSpeed = startAnimationSpeed;
		_endAnimationSpeed = endAnimationSpeed;

		_instantComplete=instantComplete;
		
		_pauseSpellControlEffect = new PauseSpellControlEffect();
		_pauseBrickControlEffect = new PauseBrickControlEffect();

		_castAnimStartEffect = new WizardCastOtherAnimationEffect(true, startAnimationSpeed);
		_beamUpEffect = new WizardBeamUpEffect(startAnimationSpeed);
		_castAnimEndEffect = new WizardCastOtherAnimationEffect(false, endAnimationSpeed);
        
		_resumeBrickControlEffect = new ResumeBrickControlEffect();		
		_resumeSpellControlEffect = new ResumeSpellControlEffect();	

		_castAudioEffect = new AudioEffect("SFX_CAST_DARK_MAGIC");

		_wizardSpeechEffect = new WizardSpeechEffect("CAST_OTHER", false);

		// This array lists the sub-effects. InjectionUtil walks it to inject each one when the
		// compound does not handle injection itself. The order in which they run comes from
		// _FillEffectsRunner and the handlers, not from this array.
		effects = new AbstractEffect[]{
			_pauseSpellControlEffect, 
			_pauseBrickControlEffect,				
			_castAnimStartEffect,_beamUpEffect,_castAnimEndEffect,
			_resumeBrickControlEffect, _resumeSpellControlEffect,
			_castAudioEffect,
			_wizardSpeechEffect
		};
	}

	public List<AbstractEffect> dependeeEffects
	{
			get
			{
					// Dependees live on the beam-up effect, so this effect and the beam share one
					// list.
					return _beamUpEffect.dependeeEffects;
			}
	}

	//Kill it now.
	protected override void _Cleanup ()
	{
			if(_castAnimStartEffect!=null)
			{
					_castAnimStartEffect.complete-=_HandleCastStartComplete;
			}
			if(_beamUpEffect!=null)
			{
					_beamUpEffect.complete-=_HandleBeamComplete;
					_beamUpEffect.finish-=_HandleBeamFinish;
			}
			//If we are cleaning up while we're started but haven't finished yet, 
			//then we got interrupted.
			//Cast the animation to end, and do the resume brick controls
			if(_started && !_finished)
			{						
					// These are started directly rather than through _AddEffect, because the
					// runner is being torn down.
					_castAnimEndEffect.Start();
					_resumeBrickControlEffect.Start();
					_resumeSpellControlEffect.Start();
			}
			
			base._Cleanup ();
	}

	public void AddDependeeEffect(AbstractEffect effect)
	{
			_beamUpEffect.AddDependeeEffect(effect);
	}

	public override AbstractEffect Clone ()
	{
		// Builds fresh sub-effects, so dependees added to the old beam through AddDependeeEffect
		// are not carried over.
		return new WizardCastUpwardEffect(_startAnimationSpeed,_endAnimationSpeed,_instantComplete);
	}

    protected override void _Start()
    {
			base._Start ();
			// With instantComplete, completion is reported right away. _HandleBeamComplete then
			// skips its own _OnComplete, so completion is not reported twice.
			if(_instantComplete)
			{
					_OnComplete();
			}
	}

	protected override void _FillEffectsRunner ()
	{
		// Subscribed before the start animation is added, so its completion can't be missed if it
		// completes at once.
		_castAnimStartEffect.complete+=_HandleCastStartComplete;

		_AddEffect(_castAnimStartEffect);
		_AddEffect(_wizardSpeechEffect);

		_AddEffect(_pauseBrickControlEffect);
		_AddEffect(_pauseSpellControlEffect);
	}

	//Because the _AddEffect() method adds a bunch a stuff, we need to make sure certain things happen instantly so that the sequence progresses quickly.
	protected override void _PreAddEffect (AbstractEffect effect)
	{
		effect.instant = true;
	}

	private void _HandleCastStartComplete(AbstractEffect effect)
	{
			// Unsubscribes on first use, so a repeat complete event cannot add the beam and sound
			// twice.
			effect.complete-=_HandleCastStartComplete;
			
			_beamUpEffect.complete+=_HandleBeamComplete;
			
			_beamUpEffect.finish+=_HandleBeamFinish;

			_AddEffect(_beamUpEffect);
			_AddEffect(_castAudioEffect);
	}

	private void _HandleBeamComplete(AbstractEffect effect)
	{
		effect.complete-=_HandleBeamComplete;

		if(!_instantComplete)
		{
				_OnComplete();
		}
	}

	private void _HandleBeamFinish(AbstractEffect effect)
	{
		effect.finish-=_HandleBeamFinish;

		//End the animation and return ownership of the board to the user.
		_AddEffect(_castAnimEndEffect);
		_AddEffect(_resumeBrickControlEffect);
		_AddEffect(_resumeSpellControlEffect);

		// Finish comes only after the end animation and both resumes are queued.
		_OnFinish();
	}
}
