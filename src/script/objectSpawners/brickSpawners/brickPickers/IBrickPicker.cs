// @formatter:off
/// <summary>
/// Picks the names of the bricks a game spawns, one at a time.
/// </summary>
public interface IBrickPicker
{
    // The next brick's resource name, or null when the picker has no more bricks to give
    string ChooseBrick();

    // Starts the picker's sequence (or bag) over
    void ResetBrickPicker();

    // A fresh picker that gives the same bricks in the same order as this one did from its start
    IBrickPicker Clone();
}
