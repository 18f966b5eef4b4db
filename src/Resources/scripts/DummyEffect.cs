/// <summary>
/// Does nothing but complete and finish as soon as it starts; _Cleanup also raises complete.
/// </summary>
public class DummyEffect : AbstractEffect
{
    // Constructor
    public DummyEffect(bool instantIn = false, string targetIn = null) : base(instantIn, targetIn)
    {
    }

    // Override
    protected override void _Cleanup()
    {
        _OnComplete();
    }

    // Override
    public override AbstractEffect Clone()
    {
        return new DummyEffect(instant, target);
    }

    protected override void _Start()
    {
        _CompleteAndFinish();
    }
}
