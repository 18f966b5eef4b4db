/// <summary>
/// Applies debug settings at startup. When debug is enabled, it shows the FPS counter and mutes the
/// music, ambient, SFX and PS4 SFX channels, each according to its own flag, and it reports success
/// either way.
/// </summary>
public class InitDebugCommand : AbstractCommand {
	public InitDebugCommand() : base(null, null) { }
    public override void Execute()
    {
        // Both inner flags are ignored while debug is off, so setting fpsCounter alone shows
        // nothing.
        if (Settings.debug.enabled)
        {
            if (Settings.debug.fpsCounter)
            {
                MonoBehaviourSingleton<FPSTracker>.instance.showFpsCounter = true;
            }
            if (Settings.debug.audioDisabled)
            {
                MonoBehaviourSingleton<AudioManager>.instance.musicMuted = true;
                MonoBehaviourSingleton<AudioManager>.instance.ambientMuted = true;
                MonoBehaviourSingleton<AudioManager>.instance.sfxMuted = true;
                MonoBehaviourSingleton<AudioManager>.instance.ps4SfxMuted = true;
            }
        }
        _CommandDone(SUCCESS, null);
    }
}
