/// <summary>
/// Base for gameplay rules. Each lifecycle hook (Init, Cleanup, Update, Enable, Disable) is an
/// empty virtual for subclasses to override.
/// </summary>
public class AbstractGamePlayRule:IInjectable, ICleanup, IUpdatable
{
    public AbstractGamePlayRule()
    {
    }

    virtual public void Init()
    {
    }

    virtual public void Cleanup()
    {
    }

    virtual public void Update()
    {
    }

    virtual public void Enable()
    {
    }

    virtual public void Disable()
    {
    }
}
