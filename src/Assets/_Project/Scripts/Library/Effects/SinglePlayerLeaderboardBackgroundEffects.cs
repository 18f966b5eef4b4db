/// <summary>
/// Animates the finish-line background in, passing false to AnimateIn, and completes and finishes
/// at once without waiting for the animation.
/// </summary>
public class MoveFinishInEffect : AbstractEffect
{
	FinishLineSingleBackground _finishBackground;

	public MoveFinishInEffect(FinishLineSingleBackground finishBackground) : base(false)
	{
		_finishBackground = finishBackground;
	}

	protected override void _Start()
	{
		_finishBackground.AnimateIn(false);
        _CompleteAndFinish();
    }
}
