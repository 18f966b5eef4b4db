/// <summary>
/// Plays a random speech line of a given type for the injected wizard, using the clip, volume and
/// pitch that SpeechAudioManager returns. It completes and finishes right after starting the speech
/// rather than when it ends. Clone keeps the type but not the wizard, and always passes false for
/// instant.
/// </summary>
public class WizardSpeechEffect : AbstractEffect, IInjectable, IWizardInjectable
{
	int _wizardID;
	string _type;
	LocalAudioEffect _audioEffect;

	public WizardSpeechEffect(string type, bool instantIn = false) : base(instantIn)
	{
		_type = type;
	}

	protected override void _Start()
	{
		SpeechAudioStruct audioStruct = Singleton<SpeechAudioManager>.instance.GetRandomSpeechAudio(_type, _wizardID);
		_audioEffect = new LocalAudioEffect(audioStruct.resource, audioStruct.volume, 0, audioStruct.pitch);
		_audioEffect.Start();

		_CompleteAndFinish();
	}

	public void SetWizard(AbstractWizard wizard)
	{
		_wizardID = wizard.id;
	}

	public override AbstractEffect Clone()
	{
		return new WizardSpeechEffect(_type, false);
	}
}
