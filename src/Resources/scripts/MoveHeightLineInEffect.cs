/// <summary>
/// Starts the desert laser background's AnimateIn and ends at once, without waiting for that
/// animation.
/// </summary>
public class MoveHeightLineInEffect : AbstractEffect
{
    private DesertLaserBackground _laserBackground;

    public MoveHeightLineInEffect(DesertLaserBackground laserBackground) : base()
    {
        _laserBackground = laserBackground;
    }

    protected override void _Start()
    {
        _laserBackground.AnimateIn(false);
        _CompleteAndFinish();
    }
}
