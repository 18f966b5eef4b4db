/// <summary>
/// A brick lost from the tower in multiplayer puzzle: plays its effects (the camera shakes and the tower moves up one
/// unit towards the laser) for each brick that falls off the tower.
/// </summary>
public class BrickLostPuzzleEffectTrigger : BrickLostEffectTrigger
{
	public BrickLostPuzzleEffectTrigger(params AbstractEffect[] effectsIn) : base(effectsIn)
	{
	}

	public override AbstractEffectTriggerListener Clone()
	{
		return new BrickLostPuzzleEffectTrigger(this._GetClonedEffects());
	}
}
