/// <summary>
/// Maps event names to effects in the shared EffectTriggerManager. Each call pairs a key with a
/// trigger object that wraps a ParallelEffect or SequenceEffect holding an array of child effects.
/// The exception is the wizard entries, which wrap one WizardSpeechEffect named after the state
/// their trigger watches.
/// </summary>
public class InitEffectTriggersCommand : AbstractCommand {
	public InitEffectTriggersCommand() : base(null, null) { }
    public override void Execute()
    {
		// Fetched once, so every registration below reaches this instance. BRICK_PLACED, first,
		// uses BrickPlacedCameraShakeEffect rather than the plain CameraShakeEffect used
		// elsewhere, with the same (0.1, 0.13) vector and 0.2 value as the wizard shake in
		// LIFE_LOST.
		EffectTriggerManager effectTriggerManager = Singleton<EffectTriggerManager>.instance;
        // Register Effect Triggers

		// Ingame
		effectTriggerManager.RegisterEffectTrigger("BRICK_PLACED", new BrickPlacedEffectTrigger(
			new ParallelEffect(new AbstractEffect[] {
				new BrickImpactDustEffect (),
				new WizardActionEffect(),
				new BrickPlacedCameraShakeEffect(new UnityEngine.Vector2(0.1f, 0.13f), 0.2f, true, null),
				new GravelEffect(),
				new BrickPlacedAudioEffect ()
			}, true, null)
		));
		// Rotation only plays audio, yet its single child still sits in a ParallelEffect, keeping
		// the same wrapper type as the other in-game entries.
		effectTriggerManager.RegisterEffectTrigger("BRICK_ROTATED", new BrickRotatedEffectTrigger (
			new ParallelEffect(new AbstractEffect[] { new BrickRotatedAudioEffect() }, true, null)
		));
		// The nudge shake's second value is 0.1. The other shakes here take 0.2, 0.3 or 0.4.
		effectTriggerManager.RegisterEffectTrigger("BRICK_NUDGED", new BrickNudgedEffectTrigger (
			new ParallelEffect(new AbstractEffect[] { new CameraShakeEffect(new UnityEngine.Vector2(0.2f, 0.07f), 0.1f, true, null) }, true, null)
		));
		// LIFE_LOST and LIFE_LOST_PUZZLE share LifeLostEffectTrigger and differ only in their
		// children. This one begins with a wizard startle, uses BRICK_LOST_EFFECT with 3f, and
		// plays PS4 controller audio. The puzzle variant has no startle, uses a 0f particle and
		// plays a random local sound.
		effectTriggerManager.RegisterEffectTrigger("LIFE_LOST", new LifeLostEffectTrigger (
			new SequenceEffect(new AbstractEffect[] {
				new WizardStartleEffect(true),
				new BrickLostParticleEffect ("BRICK_LOST_EFFECT", 3f),
				new PS4ControllerAudioEffect ("BRICK_LOST", 1f, 1f, false, false, true, true),
				new BlinkingCrossEffect(0.8f),
				new CameraShakeEffect(new UnityEngine.Vector2(0.2f, 0.26f), 0.2f, true, null),
				new UpdateWizardHudHealthEffect(),
				new WizardShakeEffect(new UnityEngine.Vector2(0.1f, 0.13f), 0.2f, false, null)
			}, true, null)
		));

		// The same four-sound LocalRandomAudioEffect array and arguments reappear in
		// BRICK_LOST_PUZZLE, so a change to the sound set has to be made in both places.
		effectTriggerManager.RegisterEffectTrigger("LIFE_LOST_PUZZLE", new LifeLostEffectTrigger (
			new SequenceEffect(new AbstractEffect[] {
				new BrickLostParticleEffect ("BRICK_LOST_EFFECT_PUZZLE", 0f),
			    new LocalRandomAudioEffect(new string[]{"SFX_BRICK_LOST_PUZZLE_1", "SFX_BRICK_LOST_PUZZLE_2", "SFX_BRICK_LOST_PUZZLE_3", "SFX_BRICK_LOST_PUZZLE_4"}, 1f, 0f, 0.95f, 1.05f, false, false, true),
				new BlinkingCrossEffect(0.8f),
				new CameraShakeEffect(new UnityEngine.Vector2(0.2f, 0.26f), 0.2f, true, null),
				new UpdateWizardHudHealthEffect(),
				new WizardShakeEffect(new UnityEngine.Vector2(0.1f, 0.13f), 0.2f, false, null)
			}, true, null)
		));

		// Three BRICK_LOST variants share BrickLostEffectTrigger, so only the registration key
		// tells them apart.
		effectTriggerManager.RegisterEffectTrigger("BRICK_LOST", new BrickLostEffectTrigger (
			new SequenceEffect(new AbstractEffect[] {
				new BrickLostParticleEffect("BRICK_LOST_EFFECT_MIST", 3f)
			}, true, null)
		));

		effectTriggerManager.RegisterEffectTrigger("BRICK_LOST_PUZZLE", new BrickLostEffectTrigger (
			new SequenceEffect(new AbstractEffect[] {
				new BrickLostParticleEffect("BRICK_LOST_EFFECT_PUZZLE", 0f),
				new LocalRandomAudioEffect(new string[]{"SFX_BRICK_LOST_PUZZLE_1", "SFX_BRICK_LOST_PUZZLE_2", "SFX_BRICK_LOST_PUZZLE_3", "SFX_BRICK_LOST_PUZZLE_4"}, 1f, 0f, 0.95f, 1.05f, false, false, true)
			}, true, null)
		));


		// The race variant passes null as the particle name, unlike every other
		// BrickLostParticleEffect here, and adds a camera shake.
		effectTriggerManager.RegisterEffectTrigger("BRICK_LOST_RACE", new BrickLostEffectTrigger (
			new SequenceEffect(new AbstractEffect[] {
				new BrickLostParticleEffect(null, 0f),
				new CameraShakeEffect(new UnityEngine.Vector2(0.2f, 0.26f), 0.2f, true, null)
			}, true, null)
		));

		// This entry uses BrickLostPuzzleEffectTrigger instead of BrickLostEffectTrigger and is
		// the only one with MoveTowerEffect. Its shake takes 0.4, the largest second value of any
		// shake here.
		effectTriggerManager.RegisterEffectTrigger("BRICK_LOST_MP_PUZZLE", new BrickLostPuzzleEffectTrigger (
			new SequenceEffect(new AbstractEffect[] {
				new CameraShakeEffect(new UnityEngine.Vector2(0.2f, 0.26f), 0.4f, true, null),
				new MoveTowerEffect(1f, 0.4f)
			}, true, null)
		));
			
		// This is the only entry built on the generic EffectTriggerListener, and PICKUP_SPELL
		// serves both as the registration key and as the listener's first argument.
		effectTriggerManager.RegisterEffectTrigger("PICKUP_SPELL", new EffectTriggerListener("PICKUP_SPELL",
			new ParallelEffect(new AbstractEffect[] {
				new AudioEffect ("SFX_PICKUP_SPELL", 1f, 0f, 1f, false, false, true, true),
				new UpdateWizardHudHealthEffect()
			}, true, null)
		));
		effectTriggerManager.RegisterEffectTrigger("BRICK_SPAWNED", new BrickSpawnedEffectTrigger (
			new ParallelEffect(new AbstractEffect[] {
				new CollisionAudioEffect(), 
				new BrickSpawnedParticleEffect(true),
				new LocalAudioEffect("SFX_BRICK_SPAWN", 0.5f, 0.15f, 1f, false, false, true)
			}, true, null)
		));
		// ROOF_SPAWNED stops music of type MUSIC and starts a drum roll on the current brick.
		// ROOF_PLACED then plays MUSIC_WIN on the same MUSIC type.
		effectTriggerManager.RegisterEffectTrigger("ROOF_SPAWNED", new RoofSpawnedEffectTrigger (
			new ParallelEffect(new AbstractEffect[] {
				new BrickSpawnedParticleEffect(true),
				new MusicStopByTypeEffect("MUSIC", true),
				new LocalAudioEffect("SFX_FINISH_TOWER", 1f, 0f, 1f, false, false, true),
				new CurrentBrickAudioEffect("SFX_DRUM_ROLL", 1f, 0f, 1f, true, true)
			}, true, null)
		));
		// The nested SequenceEffect holding WizardCheerEffect is the only wrapper in this method
		// given false as its second argument. Every other wrapper gets true.
		effectTriggerManager.RegisterEffectTrigger("ROOF_PLACED", new RoofPlacedEffectTrigger (
			new ParallelEffect(new AbstractEffect[] {
				new TimedControllerRumbleEffect(255,255,1.5f, true),
				new BrickImpactDustEffect(),
				new WizardActionEffect(),
				new CameraShakeEffect(new UnityEngine.Vector2(0.2f, 0.26f), 0.3f, true, null),
				new GravelEffect(),
				new LocalAudioEffect("SFX_BRICK_PLACED_HEAVY", 1f, 0f, 1f, false, false, true),
				new LocalAudioEffect("STINGER_WIN", 1f, 0f, 1f, false, false, true),
				new MusicPlayEffect("MUSIC_WIN", "MUSIC", 1f, true, 1.8818f),
				new SequenceEffect(new AbstractEffect[] { new WizardCheerEffect() }, false, null)
			}, true, null)
		));

		// Wizard
		effectTriggerManager.RegisterEffectTrigger("WIZARD_STARTLE_AUDIO", new WizardStateEnterEffectTrigger ("STARTLE",
			new WizardSpeechEffect("STARTLE", false)
		));
		// Every wizard key is WIZARD_ plus the watched state plus _AUDIO, and the same state
		// string is given to WizardSpeechEffect. For example, LAUGH becomes WIZARD_LAUGH_AUDIO.
		effectTriggerManager.RegisterEffectTrigger("WIZARD_LAUGH_AUDIO", new WizardStateEnterEffectTrigger ("LAUGH",
			new WizardSpeechEffect("LAUGH", false)
		));
		effectTriggerManager.RegisterEffectTrigger("WIZARD_LAUGH_EVIL_AUDIO", new WizardStateEnterEffectTrigger ("LAUGH_EVIL",
			new WizardSpeechEffect("LAUGH_EVIL", false)
    	));
		effectTriggerManager.RegisterEffectTrigger("WIZARD_LAUGH_HARD_AUDIO", new WizardStateEnterEffectTrigger ("LAUGH_HARD", 
			new WizardSpeechEffect("LAUGH_HARD", false)
		));
		effectTriggerManager.RegisterEffectTrigger("WIZARD_CHEER_AUDIO", new WizardStateEnterEffectTrigger ("CHEER",
			new WizardSpeechEffect("CHEER", false)
		));
		effectTriggerManager.RegisterEffectTrigger("WIZARD_ACTION_AUDIO", new WizardStateEnterEffectTrigger ("ACTION", 
			new WizardSpeechEffect("ACTION", false)
		));
		effectTriggerManager.RegisterEffectTrigger("WIZARD_CAST_SELF_AUDIO", new WizardStateEnterEffectTrigger ("CAST_SELF", 
			new WizardSpeechEffect("CAST_SELF", false)
		));
        _CommandDone(SUCCESS, null);
    }
}
