/// <summary>
/// The platform this build runs on: PC (Steam), played with keyboard or controllers.
/// </summary>
public class PlatformManager
{
	/// <summary>
	/// Controller names of the input devices (as the input view profiles are registered under).
	/// </summary>
	public class DeviceType
	{
		public const string KEYBOARD = "Keyboard";
	}
}
