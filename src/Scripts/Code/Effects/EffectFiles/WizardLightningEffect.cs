using UnityEngine;

/// <summary>
/// Effect for when the wizard attacks target with lightning...
/// </summary>
public class WizardLightningEffect:AbstractEffect,IWizardInjectable,IEffectPipeInjectable
{
		private AbstractWizard _wizard;
		private Brick _brick;
		private EffectPipe _effectPipe;

		public WizardLightningEffect ():base()
		{
		}

		protected override void _Cleanup ()
		{
				// Restores collision whether or not the beam ever hid. This covers an effect that
				// is cleaned up mid-animation.
				if(_brick!=null)
				{
						_brick.allowCollision=true;
				}
				
				if(_wizard!=null && _wizard.lightningController!=null)
				{
						_wizard.lightningController.hideComplete-=_HandleLightningHideComplete;
				}
		}

		public void SetEffectPipe(EffectPipe effectPipe)
		{
			_effectPipe=effectPipe;
		}

		public void SetWizard(AbstractWizard wizard)
		{
			_wizard=wizard;
		}

		public override AbstractEffect Clone ()
		{
				return new WizardLightningEffect();
		}

		protected override void _Start ()
		{
				_brick=_effectPipe.GetObject<Brick>("BRICK");

				Vector3 position;

				// TARGET_POSITION takes precedence over the brick's position when both are in the
				// pipe.
				bool targetPositionExists=_effectPipe.HasObject("TARGET_POSITION");

				if(_brick==null && !targetPositionExists)
				{
						//Skip it.
						_CompleteAndFinish();
						return;
				} 

				if(targetPositionExists)
				{											
						position=_effectPipe.GetObject<Vector3>("TARGET_POSITION");
				}
				else
				{
						position=_brick.globalPosition;
				}
				
				//Make sure the current brick that's shot doesn't collie with the beam until the animation is over.
				//note: nullability handled above.

				if(!targetPositionExists && _brick!=null && _brick.tag=="currentBrick")
				{						
						_brick.allowCollision=false;
				}								

				//Do this LAST.
				_wizard.lightningController.hideComplete+=_HandleLightningHideComplete;
				_wizard.lightningController.Show(position);
		}

		/// <summary>
		/// Apart from the skip path, this is the only route to completion. It runs once the
		/// lightning controller reports the hide.
		/// </summary>
		private void _Stop()
		{
				//Kinematic rigid bodies blocking other kinematic rigid bodies!
				if(_brick!=null && _brick.tag=="currentBrick")
				{						
						_brick.allowCollision=true;				
				}

				_CompleteAndFinish();
		}

		private void _HandleLightningHideComplete()
		{
				_Stop();
		}
}
