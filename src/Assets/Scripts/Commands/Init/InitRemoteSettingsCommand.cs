/// <summary>
/// Data for remote settings
/// </summary>
public class InitRemoteSettingsCommand : AbstractCommand {
	public InitRemoteSettingsCommand () : base () {
	}

	override public void Execute () {
		RemoteSettings remoteSettings = new RemoteSettings ();

		// Registration is keyed by the string "RS"; save models are later fetched by key, as
		// PlayerStats is with "PS".
		Singleton<SaveDataManager>.instance.RegisterSaveObject ( "RS", remoteSettings );

		_CommandDone ( SUCCESS, null );
	}
}
