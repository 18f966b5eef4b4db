/// <summary>
/// The settings profiles a build can be made with; online games only meet games of the same profile.
/// </summary>
public class SettingsProfile
{
	public const string DEVELOPMENT = "DEVELOPMENT";
	public const string RELEASE = "RELEASE";
}
