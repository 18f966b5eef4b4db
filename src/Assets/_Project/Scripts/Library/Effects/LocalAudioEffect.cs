/// <summary>
/// Local variants of the audio effects: they take the same arguments as their bases but always pass
/// false for syncOnline, which AudioEffect hands to AudioManager with each play call.
/// </summary>
public class LocalAudioEffect : AudioEffect
{
	public LocalAudioEffect(string resourceName, float volume = 1, float delay = 0, float pitch = 1, bool loop = false, bool waitOnComplete = false, bool instant = true) : base (resourceName, volume, delay, pitch, loop, waitOnComplete, instant, false)
	{}
}

public class LocalRandomAudioEffect : RandomAudioEffect
{
	public LocalRandomAudioEffect(string[] resourceNames, float volume = 1, float delay = 0, float pitchMin = 0.95f, float pitchMax = 1.05f, bool loop = false, bool waitOnComplete = false, bool instant = true) : base (resourceNames, volume, delay, pitchMin, pitchMax, loop, waitOnComplete, instant, false)
	{}
}
