/// <summary>
/// Plays the mystery-brick spawn sound, asks the injected local gameplay controller to spawn a
/// special brick, then completes and finishes at once. The controller must be injected before
/// start.
/// </summary>
public class SpawnMysteryBrickEffect : AbstractEffect, IInjectable, ILocalGameInjectable
{
	private LocalGamePlayController _localGamePlayController;

	public SpawnMysteryBrickEffect() : base(false, null)
	{
	}

	public void SetLocalGamePlayController(LocalGamePlayController localGamePlayController)
	{
		this._localGamePlayController = localGamePlayController;
	}

	public override AbstractEffect Clone()
	{
		return new SpawnMysteryBrickEffect();
	}

	protected override void _Start()
	{
		new AudioEffect("SFX_SPAWN_MYSTERY_BRICK", 1f, 0f, 1f, false, false, true, true).Start();
		this._localGamePlayController.SpawnSpecialBrick();
		this._CompleteAndFinish();
	}
}
