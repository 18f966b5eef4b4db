/// <summary>
/// Steam achievement backend: Init hooks UserManager.userAdded so each added user gets
/// AddUserAchievementsCommand run. Cleanup removes that handler, and Unlock runs a
/// SteamUnlockTrophyCommand at once.
/// </summary>
public class SteamAchievementManager : IAchievementManager, ICleanup
{
        public SteamAchievementManager()
        {
        }

		public void Init ()
		{
				MonoBehaviourSingleton<UserManager>.instance.userAdded += new System.Action<IUser>(_HandleUserAdded);
		}
		
		public void Cleanup ()
		{
				if (MonoBehaviourSingleton<UserManager>.exists)
				{
					// A new delegate over the same method and target compares equal, so this
					// removes the handler added in Init.
					MonoBehaviourSingleton<UserManager>.instance.userAdded -= new System.Action<IUser>(_HandleUserAdded);
				}
		}

		public void Unlock (IUser user, string achievementName)
		{
				SteamUnlockTrophyCommand command = new SteamUnlockTrophyCommand (user, achievementName);
				command.Execute ();
		}
		
		private void _HandleUserAdded (IUser user)
		{
				// Set up the list of achievements and observers
				AddUserAchievementsCommand addUserAchievementsCommand = new AddUserAchievementsCommand (user);
				addUserAchievementsCommand.Execute ();
		}
}
