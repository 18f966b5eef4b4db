/// <summary>
/// Names of the events that can trigger effects, covering brick handling, roof events, wizard audio
/// cues, life loss and spell pickup. Each value equals its field name.
/// </summary>
public class EffectTriggerName
{
    // Gameplay
    public const string BRICK_PLACED = "BRICK_PLACED";
    public const string BRICK_ROTATED = "BRICK_ROTATED";
    public const string BRICK_NUDGED = "BRICK_NUDGED";
    public const string BRICK_LOST = "BRICK_LOST";
    /// <summary>
    /// Brick loss has one general trigger plus separate race, puzzle and multiplayer puzzle
    /// variants, each a distinct string.
    /// </summary>
    public const string BRICK_LOST_RACE = "BRICK_LOST_RACE";
    public const string BRICK_LOST_PUZZLE = "BRICK_LOST_PUZZLE";
    public const string BRICK_LOST_MP_PUZZLE = "BRICK_LOST_MP_PUZZLE";
    public const string BRICK_SPAWNED = "BRICK_SPAWNED";
    public const string ROOF_SPAWNED = "ROOF_SPAWNED";
    public const string ROOF_PLACED = "ROOF_PLACED";

    // Wizard events
    public const string WIZARD_LAUGH_HARD_AUDIO = "WIZARD_LAUGH_HARD_AUDIO";
    public const string WIZARD_LAUGH_AUDIO = "WIZARD_LAUGH_AUDIO";
    public const string WIZARD_LAUGH_EVIL_AUDIO = "WIZARD_LAUGH_EVIL_AUDIO";
    public const string WIZARD_STARTLE_AUDIO = "WIZARD_STARTLE_AUDIO";
    public const string WIZARD_CHEER_AUDIO = "WIZARD_CHEER_AUDIO";
    public const string WIZARD_ACTION_AUDIO = "WIZARD_ACTION_AUDIO";
    public const string WIZARD_CAST_SELF_AUDIO = "WIZARD_CAST_SELF_AUDIO";

    public const string LIFE_LOST = "LIFE_LOST";
    /// <summary>
    /// Life loss likewise has a separate puzzle variant.
    /// </summary>
    public const string LIFE_LOST_PUZZLE = "LIFE_LOST_PUZZLE";

    public const string PICKUP_SPELL = "PICKUP_SPELL";
}
