/// <summary>
/// Sets the analytics manager's tracking id to the release constant and builds the application name
/// from the base name plus one postfix constant. It then initialises the manager with that name,
/// runs AddAnalyticsEventsCommand to register all events, and reports success, in that order.
/// </summary>
public class InitAnalyticsCommand : AbstractCommand
{
	private const string _TRACKING_ID_RELEASE = "UA-00000000-1";
	private const string _TRACKING_ID_TESTING = "UA-00000000-2";
	private const string _APPLICATION_NAME = "Tricky%20Towers";
	private const string _APPLICATION_NAME_POSTFIX_PC = "%20PC";
	private const string _APPLICATION_NAME_POSTFIX_PS4 = "%20PS4";
	private const string _APPLICATION_NAME_POSTFIX_STEAM = "%20STEAM";

    public InitAnalyticsCommand(): base(null, null)
    {
        
    }

	public override void Execute()
	{
		MonoBehaviourSingleton<AnalyticsManager>.instance.trackingId = _TRACKING_ID_RELEASE;

		string APPLICATION_NAME = _APPLICATION_NAME;
		APPLICATION_NAME += _APPLICATION_NAME_POSTFIX_STEAM;

        MonoBehaviourSingleton<AnalyticsManager>.instance.Init(APPLICATION_NAME);

        new AddAnalyticsEventsCommand().Execute();
		_CommandDone(SUCCESS);
	}
}
