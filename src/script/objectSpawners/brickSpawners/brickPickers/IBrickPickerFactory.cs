// @formatter:off
/// <summary>
/// Makes the brick pickers of a game mode, one for each game in it.
/// </summary>
public interface IBrickPickerFactory
{
    // Called once when the game mode is set up, before any picker is made
    void Init();

    IBrickPicker CreateBrickPicker();
}
