// @formatter:off
public abstract class AbstractCurseSpawnStruct
{
    public AbstractCurseSpawnStruct(string spellNameIn, bool reusableIn = true)
    {
        // The suffix is always appended, so a name of FOG is stored as FOG_SINGLE_PLAYER.
        spellName = spellNameIn + "_SINGLE_PLAYER";
        reusable = reusableIn;
    }

    public string spellName { get; private set; }
    public bool reusable { get; private set; }

    /// <summary>
    /// Subclasses decide from the game model whether this spell should be cast.
    /// </summary>
    public abstract bool Evaluate(GameModel model);

    /// <summary>
    /// Returns false unless a subclass overrides it.
    /// </summary>
    public virtual bool EvaluateReUse(GameModel model)
    {
        return false;
    }
}
