/// <summary>
/// Gives each trophy name a consecutive integer in the trophy mapping. It then installs a Steam
/// implementation in the achievement manager and initialises it. The whole mapping is built before
/// SetImplementation and Init are called. The command signals success synchronously once both
/// return.
/// </summary>
public class InitTrophiesCommand : AbstractCommand
{
	public InitTrophiesCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		// num++ hands out the current value and then increments it. So ULTIMATE_WIZARD gets 0,
		// MASTER_WIZARD gets 1, and the 27th name, SHOW_OFF, gets 26. Inserting or moving a line
		// renumbers every name after it.
		int num = 0;
		Singleton<TrophyMapping>.instance.AddTrophyMapping("ULTIMATE_WIZARD", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("MASTER_WIZARD", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("PERFECT_START", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("BARE_BONES", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("SPEED_PRECISION", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("LIKE_A_GLOVE", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("IN_THE_MOONLIGHT", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("SURVIVOR", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("THINK_FAST", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("NINETY_NINE_BRICKS", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("NO_NEED_TO_ROTATE", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("GREEN_FINGERS", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("MODE_MASTER", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("ALMOST_THERE", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("ON_THE_RIGHT_TRACK", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("DOING_GOOD", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("BABY_STEPS", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("MATCH_WINNER", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("BRICK_STACKER", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("TRICKSTER", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("ARCHITECT", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("SAVE_SOME_ROOM", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("BIGGER_THAN_MAGIC", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("YOU_STAY_THERE", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("ALLROUND_MAGICIAN", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("CLOSE_CALL", num++);
		Singleton<TrophyMapping>.instance.AddTrophyMapping("SHOW_OFF", num++);
		// The implementation is set before Init is called, so Init runs with the Steam
		// implementation already in place.
		Singleton<AchievementManager>.instance.SetImplementation(new SteamAchievementManager());
		Singleton<AchievementManager>.instance.Init();
		OnScreenLog.Add("Trophies initialised");
		_CommandDone(SUCCESS);
	}
}
