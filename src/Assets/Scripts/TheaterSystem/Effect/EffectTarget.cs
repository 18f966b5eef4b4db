/// <summary>
/// Three target group keys, self, all and others, each valued as its own name.
/// </summary>
public class EffectTarget
{
    public const string SELF = "SELF";
    public const string ALL = "ALL";
    public const string OTHERS = "OTHERS";
}
