/// <summary>
/// Marks a brick modifier that changes the brick's graphic: when the brick gets a new game object it applies a fresh
/// copy of the modifier to it.
/// </summary>
public interface IBrickGraphicModifier
{
}
