/// <summary>
/// Tuning values of the game.
/// </summary>
public class GameSettings
{
	// hearts of a wizard in survival
	public int maxHealth = 3;

	// speed a brick falls at, in units a second, before a mode's drop speed controller changes it
	public float brickDropSpeedDefault = 2f;

	// height of tower shown before the camera scrolls up, and how far above that (or above the tower) bricks spawn
	public float maxTowerInScreen = 20f;
	public float brickSpawnOffset = 12f;

	// match making only pairs games of the same environment
	public string networkEnvironment = SettingsProfile.RELEASE;

	public bool playWithFriends = true;
}
