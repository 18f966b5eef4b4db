/// <summary>
/// Makes a brick dropped checker for each game of a game mode (it gives back a cursed brick that a player threw
/// away on purpose).
/// </summary>
public class BrickDroppedCheckerFactory {
	public BrickDroppedCheckerFactory() {}

	public BrickDroppedChecker CreateBrickDroppedChecker() {
		return new BrickDroppedChecker();
	}
}
