/// <summary>
/// Sets up profiles for global quality settings which can be applied at any time in game and will take effect
/// </summary>
public class InitQualitySettingsCommand : AbstractCommand {
	/// <summary>
	/// Initializes a new instance of the <see cref="InitQualitySettingsCommand"/> class.
	/// </summary>
	public InitQualitySettingsCommand () : base () {
	}

	/// <summary>
	/// Just register default quality settings, extend upon these as needed
	/// </summary>
	override public void Execute () {
		// Profiles are registered by name under three levels: 0, 2 and 4. Levels 1 and 3 get no
		// profile, so a profile must be requested by one of these three names.
		Singleton<QualitySettingsManager>.instance.RegisterQualityProfile ( "LOW", new QualityProfile ( 0 ) );
		Singleton<QualitySettingsManager>.instance.RegisterQualityProfile ( "MEDIUM", new QualityProfile ( 2 ) );
		Singleton<QualitySettingsManager>.instance.RegisterQualityProfile ( "HIGH", new QualityProfile ( 4 ) );

		_CommandDone ( SUCCESS, null );
	}
}
