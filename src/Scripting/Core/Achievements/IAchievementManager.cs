/// <summary>
/// Platform specific achievement (trophy) handling. AchievementManager forwards to one implementation.
/// </summary>
public interface IAchievementManager {
	void Init();
	void Cleanup();
	void Unlock(IUser user, string achievementName);
}
