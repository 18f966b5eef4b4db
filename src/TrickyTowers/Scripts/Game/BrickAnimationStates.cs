/// <summary>
/// Animation state names for bricks. The values are mixed case, for example Iced_Petrified, and
/// differ from the upper case field names.
/// </summary>
public class BrickAnimationState
{
    public const string DEFAULT = "Default";
    public const string PETRIFIED = "Petrified";
    public const string ICED = "Iced";
    public const string ICED_PETRIFIED = "Iced_Petrified";
    public const string PETRIFIED_DESERT = "Petrified_Desert";
}
