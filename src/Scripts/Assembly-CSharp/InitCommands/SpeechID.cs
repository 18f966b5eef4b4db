/// <summary>
/// The kinds of wizard speech (SpeechAudioManager types), also the names of the wizard states that trigger them.
/// </summary>
public class SpeechID
{
	public const string STARTLE = "STARTLE";
	public const string LAUGH = "LAUGH";
	public const string LAUGH_EVIL = "LAUGH_EVIL";
	public const string LAUGH_HARD = "LAUGH_HARD";
	public const string CHEER = "CHEER";
	public const string ACTION = "ACTION";
	public const string CAST_SELF = "CAST_SELF";
	public const string CAST_OTHER = "CAST_OTHER";
}
