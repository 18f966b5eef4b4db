/// <summary>
/// Loads save data for the user UserManager currently holds, then reports success unconditionally.
/// </summary>
public class InitCurrentUserSaveData : AbstractCommand {
	public InitCurrentUserSaveData() : base(null, null) { }
    public override void Execute()
    {
        Singleton<SaveDataManager>.instance.LoadUser(MonoBehaviourSingleton<UserManager>.instance.currentUser);
        _CommandDone(SUCCESS, null);
    }
}
