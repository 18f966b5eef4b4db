using System.Collections.Generic;

/// <summary>
/// Audio rule: a sound effect with this resource name may not be started again while it is still playing.
/// </summary>
public class ConcurrentAudioRule
{
	private string _resourceName;

	public ConcurrentAudioRule(string resourceName)
	{
		_resourceName = resourceName;
	}

	/// <returns>False when the sound is one this rule is about and it is already playing.</returns>
	public bool AllowPlay(string resourceName, List<AudioController> playingSfx)
	{
		if (resourceName != _resourceName)
		{
			return true;
		}

		foreach (AudioController audioController in playingSfx)
		{
			if (audioController.resourceName == resourceName && audioController.playing)
			{
				return false;
			}
		}

		return true;
	}
}
