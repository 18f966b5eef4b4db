/// <summary>
/// Builds a stats save model from the current user's game stats and registers it under "UGS" in
/// that user's save data.
/// </summary>
public class InitUserGameStatsCommand : AbstractCommand
{
	public InitUserGameStatsCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		IUser user = MonoBehaviourSingleton<UserManager>.instance.currentUser;
		SaveData saveData = Singleton<SaveDataManager>.instance.GetSaveData(user);
		saveData.RegisterSaveModel("UGS", new UserGameStats(user.gameStats));

		_CommandDone(SUCCESS);
	}
}
