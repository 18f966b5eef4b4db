/// <summary>
/// Sets BrickHelper's normal, mystery and roof name arrays, then calls GetBrickPrefabs, so the
/// arrays already hold their names when that call runs, and reports success.
/// </summary>
public class InitBricksCommand : AbstractCommand {
	public InitBricksCommand() : base(null, null) { }
    public override void Execute()
    {
        BrickHelper.NORMAL_BRICKS = new string[] { "BRICK_I", "BRICK_O", "BRICK_T", "BRICK_J", "BRICK_L", "BRICK_S", "BRICK_Z" };
        BrickHelper.MYSTERY_BRICKS = new string[] { "BRICK_MYSTERY_01", "BRICK_MYSTERY_02", "BRICK_MYSTERY_03" };
        BrickHelper.ROOFS = new string[] { "ROOF_01", "ROOF_02" };
        BrickHelper.GetBrickPrefabs();
        _CommandDone(SUCCESS, null);
    }
}
