/// <summary>
/// PC achievement backend with the same flow as the Steam one. userAdded triggers
/// AddUserAchievementsCommand for each new user, and Cleanup unsubscribes while UserManager exists.
/// Unlock runs a PCUnlockTrophyCommand, which only logs.
/// </summary>
public class PCAchievementManager : IAchievementManager, ICleanup
{
        public PCAchievementManager()
        {
        }

		public void Init ()
		{
				MonoBehaviourSingleton<UserManager>.instance.userAdded += _HandleUserAdded;
		}
		
		public void Cleanup ()
		{
				if (MonoBehaviourSingleton<UserManager>.exists)
				{
						MonoBehaviourSingleton<UserManager>.instance.userAdded -= _HandleUserAdded;
				}
		}

		public void Unlock (IUser user, string achievementName)
		{
				PCUnlockTrophyCommand command = new PCUnlockTrophyCommand (user, achievementName);
				command.Execute ();
		}
		
		private void _HandleUserAdded (IUser user)
		{
				// Set up the list of achievements and observers
				AddUserAchievementsCommand addUserAchievementsCommand = new AddUserAchievementsCommand (user);
				addUserAchievementsCommand.Execute ();
		}
}
