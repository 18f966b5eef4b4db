/// <summary>
/// Keys for audio clips, split by the existing comments into music, ambience, sound effects and
/// speech, with a small AudioVolume class at the end. Music, ambience and speech fields hold values
/// equal to their names. Most effect fields add an SFX_ prefix that their names omit, though some,
/// such as BRICK_LOST, GONG and LEVEL_UP, do not. Most fields are compile-time constants, but a few
/// are plain static strings. Several values end in an underscore, and some of those are prefixes of
/// other names listed here.
/// </summary>
public class AudioName
{
    // Music names
    public const string MUSIC_SURVIVAL = "MUSIC_SURVIVAL";
    /// <summary>
    /// The text MUSIC_RACE is also the field name of AudioVolume.MUSIC_RACE at the end, which holds
    /// a number rather than a string.
    /// </summary>
    public const string MUSIC_RACE = "MUSIC_RACE";
    public const string MUSIC_RACE_PRO = "MUSIC_RACE_PRO";
    public const string MUSIC_PUZZLE = "MUSIC_PUZZLE";
    public const string MUSIC_MENU_1 = "MUSIC_MENU_1";
    public const string MUSIC_MENU_2 = "MUSIC_MENU_2";
    public const string MUSIC_WIN = "MUSIC_WIN";
    public const string MUSIC_LOSE = "MUSIC_LOSE";

    // Music ambiences
    public const string AMBIENCE_WIND = "AMBIENCE_WIND";
    public const string AMBIENCE_BREEZE = "AMBIENCE_BREEZE";
    public const string AMBIENCE_WATER = "AMBIENCE_WATER";
    public const string AMBIENCE_GHOSTS = "AMBIENCE_GHOSTS";
    public const string AMBIENCE_STORM = "AMBIENCE_STORM";
    public const string AMBIENCE_MENU = "AMBIENCE_MENU";

    // SFX names
		public const string MENU_CRUMBLE = "SFX_MENU_CRUMBLE";
    /// <summary>
    /// The seven MENU_SELECT fields are static rather than const: their values are read at run
    /// time, any code may reassign them, and they cannot serve as switch case labels or default
    /// parameter values.
    /// </summary>
    public static string MENU_SELECT_01 = "SFX_MENU_SELECT_01";
    public static string MENU_SELECT_02 = "SFX_MENU_SELECT_02";
    public static string MENU_SELECT_03 = "SFX_MENU_SELECT_03";
    public static string MENU_SELECT_04 = "SFX_MENU_SELECT_04";
    public static string MENU_SELECT_05 = "SFX_MENU_SELECT_05";
    public static string MENU_SELECT_06 = "SFX_MENU_SELECT_06";
    public static string MENU_SELECT_07 = "SFX_MENU_SELECT_07";
	public const string BRICK_FALL = "SFX_BRICK_FALL";
	public const string SWOOSH = "SFX_SWOOSH";
    public const string WINNER = "SFX_WINNER";
    public const string GAME_START = "SFX_GAME_START";
    public const string GAME_START_2 = "SFX_GAME_START_2";
    /// <summary>
    /// Both the field and its value begin with an underscore, so the value is _SFX_START_STINGER,
    /// not SFX_START_STINGER; a lookup must use this exact text.
    /// </summary>
    public const string _START_STINGER = "_SFX_START_STINGER";

    public const string MENU_CONFIRM = "SFX_MENU_CONFIRM";
    public const string MENU_CANCEL = "SFX_MENU_CANCEL";
    /// <summary>
    /// The value is SFX_BRICK_PLACED, whereas EffectTriggerName.BRICK_PLACED is plain BRICK_PLACED,
    /// so this audio key and the trigger name with the same identifier differ.
    /// </summary>
    public const string BRICK_PLACED = "SFX_BRICK_PLACED";
    public const string BRICK_PLACED_HEAVY = "SFX_BRICK_PLACED_HEAVY";
    /// <summary>
    /// This value has no SFX_ prefix and equals EffectTriggerName.BRICK_LOST character for
    /// character, unlike BRICK_PLACED above.
    /// </summary>
    public const string BRICK_LOST = "BRICK_LOST";
    public const string BRICK_SPAWN = "SFX_BRICK_SPAWN";
    public const string BRICK_ROTATE = "SFX_BRICK_ROTATE";
    public const string BRICK_MOVE = "SFX_BRICK_MOVE";
    public const string BRICK_NUDGE = "SFX_BRICK_NUDGE";
    public const string CAST_LIGHT_MAGIC_1 = "SFX_CAST_LIGHT_MAGIC_1";
    public const string CAST_LIGHT_MAGIC_2 = "SFX_CAST_LIGHT_MAGIC_2";
    public const string CAST_DARK_MAGIC = "SFX_CAST_DARK_MAGIC";
    public const string CAST_DARK_MAGIC_INTENSE = "SFX_CAST_DARK_MAGIC_INTENSE";
    /// <summary>
    /// The value stops at SFX_CAST_, the shared start of the cast values above; appending
    /// LIGHT_MAGIC_1, for example, gives SFX_CAST_LIGHT_MAGIC_1.
    /// </summary>
    public const string CAST_BEAM = "SFX_CAST_";
    public const string PICKUP_SPELL = "SFX_PICKUP_SPELL";
    public const string BRICK_ZAPPED_1 = "SFX_BRICK_ZAPPED_1";
    public const string BRICK_ZAPPED_2 = "SFX_BRICK_ZAPPED_2";

    // Ivy dark spell
    public const string IVY_1 = "SFX_IVY_1";
    public const string IVY_2 = "SFX_IVY_2";
    public const string IVY_3 = "SFX_IVY_3";
    public const string IVY_4 = "SFX_IVY_4";

    // Chain dark spell
    public const string CHAIN_1 = "SFX_CHAIN_1";
    public const string CHAIN_2 = "SFX_CHAIN_2";
    public const string CHAIN_3 = "SFX_CHAIN_3";
    public const string CHAIN_4 = "SFX_CHAIN_4";

    // Attack dark spell
    public const string SKELETON_ATTACK_1 = "SFX_SKELETON_ATTACK_1";
    public const string SKELETON_ATTACK_2 = "SFX_SKELETON_ATTACK_2";
    public const string SKELETON_ATTACK_3 = "SFX_SKELETON_ATTACK_3";
    public const string SKELETON_ATTACK_4 = "SFX_SKELETON_ATTACK_4";
    public const string SKELETON_BITE_1 = "SFX_SKELETON_BITE_1";
    public const string SKELETON_BITE_2 = "SFX_SKELETON_BITE_2";

    /// <summary>
    /// Grass growth variants 1 to 4, listed without their own header after the attack sounds.
    /// </summary>
    public const string GRAS_GROW_1 = "SFX_GRAS_GROW_1";
    public const string GRAS_GROW_2 = "SFX_GRAS_GROW_2";
    public const string GRAS_GROW_3 = "SFX_GRAS_GROW_3";
    public const string GRAS_GROW_4 = "SFX_GRAS_GROW_4";

    // Giant spell
    public const string LARGE_BRICK = "SFX_LARGE_BRICK";

    // Rotting spell
    public const string PETRIFY_1 = "SFX_PETRIFY_1";
    public const string PETRIFY_2 = "SFX_PETRIFY_2";
    public const string PETRIFY_3 = "SFX_PETRIFY_3";
    public const string PETRIFY_4 = "SFX_PETRIFY_4";
    public const string PETRIFY_5 = "SFX_PETRIFY_5";

    // Air spell
    public const string BUBBLE = "SFX_BUBBLE";
    public const string BUBBLE_POP = "SFX_BUBBLE_POP";
    public const string SPAWN_MYSTERY_BRICK = "SFX_SPAWN_MYSTERY_BRICK";
    /// <summary>
    /// Ends in an underscore with no number, unlike the three numbered BRICK_PLACED_PIANO values
    /// after it.
    /// </summary>
    public const string BRICK_ROTATED_PIANO_ = "SFX_BRICK_ROTATED_PIANO_";
    public const string BRICK_PLACED_PIANO_1 = "SFX_BRICK_PLACED_PIANO_1";
    public const string BRICK_PLACED_PIANO_2 = "SFX_BRICK_PLACED_PIANO_2";
    public const string BRICK_PLACED_PIANO_3 = "SFX_BRICK_PLACED_PIANO_3";

    // Mini Base spell    
    public const string SPAWN_MINIBASE = "SFX_SPAWN_MINIBASE";
    public const string AUTO_ROTATE_START = "SFX_AUTO_ROTATE_START";
    public const string AUTO_ROTATE_1 = "SFX_AUTO_ROTATE_1";
    public const string AUTO_ROTATE_2 = "SFX_AUTO_ROTATE_2";
    public const string AUTO_ROTATE_3 = "SFX_AUTO_ROTATE_3";
    public const string AUTO_BUILD = "SFX_AUTO_BUILD";
    public const string BRICK_PLACED_AUTO_1 = "SFX_BRICK_PLACED_AUTO_1";
    public const string BRICK_PLACED_AUTO_2 = "SFX_BRICK_PLACED_AUTO_2";
    public const string BRICK_PLACED_AUTO_3 = "SFX_BRICK_PLACED_AUTO_3";
    public const string BRICK_PLACED_AUTO_4 = "SFX_BRICK_PLACED_AUTO_4";
    public const string BRICK_PLACED_AUTO_5 = "SFX_BRICK_PLACED_AUTO_5";

    // Balloon spell
    public const string SPAWN_BALLOON = "SFX_SPAWN_BALLOON";
    public const string BALLOON_COLLISION = "SFX_BALLOON_COLLISION";
    public const string BALLOON_DOWN_1 = "SFX_BALLOON_DOWN_1";
    public const string BALLOON_DOWN_2 = "SFX_BALLOON_DOWN_2";

    // Ice cube spell
    public const string SPAWN_ICE_BRICK = "SFX_SPAWN_ICE_BRICK";
    public const string BRICK_PLACED_ICE_1 = "SFX_BRICK_PLACED_ICE_1";
    public const string BRICK_PLACED_ICE_2 = "SFX_BRICK_PLACED_ICE_2";
    public const string BRICK_PLACED_ICE_3 = "SFX_BRICK_PLACED_ICE_3";
    public const string BRICK_PLACED_ICE_4 = "SFX_BRICK_PLACED_ICE_4";

    // Life spell
    public const string SPAWN_LIFE = "SFX_SPAWN_LIFE";
    public const string LIFE = "SFX_LIFE";

    // Fast spell
    public const string FAST_BRICKS = "SFX_FAST_BRICKS";
    public const string FAST_BRICK_LOOP = "SFX_FAST_BRICK_LOOP";

    // Mist spell
    public const string SPAWN_MIST = "SFX_SPAWN_MIST";

    public const string HEART_BLINK = "SFX_HEART_BLINK";

    // Wizard sound effects
    public const string WIZARD_LOSE = "SFX_WIZARD_LOSE";

    // Wizard speeches
    public const string SPEECH_YAY_02 = "SPEECH_YAY_02";
    /// <summary>
    /// Speech values carry no SFX_ prefix and match their field names exactly; the YAY suffixes 02,
    /// 05, 07 and 09 are not consecutive.
    /// </summary>
    public const string SPEECH_YAY_05 = "SPEECH_YAY_05";
    public const string SPEECH_YAY_07 = "SPEECH_YAY_07";
    public const string SPEECH_YAY_09 = "SPEECH_YAY_09";
    /// <summary>
    /// The short evil laugh series has 01 to 05 and 07 to 09 with no 06, so each name must be used
    /// as listed rather than produced by counting.
    /// </summary>
    public const string SPEECH_WIZARD_LAUGH_EVIL_SHORT_01 = "SPEECH_WIZARD_LAUGH_EVIL_SHORT_01";
    public const string SPEECH_WIZARD_LAUGH_EVIL_SHORT_02 = "SPEECH_WIZARD_LAUGH_EVIL_SHORT_02";
    public const string SPEECH_WIZARD_LAUGH_EVIL_SHORT_03 = "SPEECH_WIZARD_LAUGH_EVIL_SHORT_03";
    public const string SPEECH_WIZARD_LAUGH_EVIL_SHORT_04 = "SPEECH_WIZARD_LAUGH_EVIL_SHORT_04";
    public const string SPEECH_WIZARD_LAUGH_EVIL_SHORT_05 = "SPEECH_WIZARD_LAUGH_EVIL_SHORT_05";
    public const string SPEECH_WIZARD_LAUGH_EVIL_SHORT_07 = "SPEECH_WIZARD_LAUGH_EVIL_SHORT_07";
    public const string SPEECH_WIZARD_LAUGH_EVIL_SHORT_08 = "SPEECH_WIZARD_LAUGH_EVIL_SHORT_08";
    public const string SPEECH_WIZARD_LAUGH_EVIL_SHORT_09 = "SPEECH_WIZARD_LAUGH_EVIL_SHORT_09";
    /// <summary>
    /// The short happy laugh series runs 01 to 08 without gaps.
    /// </summary>
    public const string SPEECH_WIZARD_LAUGH_HAPPY_SHORT_01 = "SPEECH_WIZARD_LAUGH_HAPPY_SHORT_01";
    public const string SPEECH_WIZARD_LAUGH_HAPPY_SHORT_02 = "SPEECH_WIZARD_LAUGH_HAPPY_SHORT_02";
    public const string SPEECH_WIZARD_LAUGH_HAPPY_SHORT_03 = "SPEECH_WIZARD_LAUGH_HAPPY_SHORT_03";
    public const string SPEECH_WIZARD_LAUGH_HAPPY_SHORT_04 = "SPEECH_WIZARD_LAUGH_HAPPY_SHORT_04";
    public const string SPEECH_WIZARD_LAUGH_HAPPY_SHORT_05 = "SPEECH_WIZARD_LAUGH_HAPPY_SHORT_05";
    public const string SPEECH_WIZARD_LAUGH_HAPPY_SHORT_06 = "SPEECH_WIZARD_LAUGH_HAPPY_SHORT_06";
    public const string SPEECH_WIZARD_LAUGH_HAPPY_SHORT_07 = "SPEECH_WIZARD_LAUGH_HAPPY_SHORT_07";
    public const string SPEECH_WIZARD_LAUGH_HAPPY_SHORT_08 = "SPEECH_WIZARD_LAUGH_HAPPY_SHORT_08";
    /// <summary>
    /// Long evil laughs 01 to 03 share the SPEECH_WIZARD_LAUGH_EVIL_ start with the short series.
    /// </summary>
    public const string SPEECH_WIZARD_LAUGH_EVIL_LONG_01 = "SPEECH_WIZARD_LAUGH_EVIL_LONG_01";
    public const string SPEECH_WIZARD_LAUGH_EVIL_LONG_02 = "SPEECH_WIZARD_LAUGH_EVIL_LONG_02";
    public const string SPEECH_WIZARD_LAUGH_EVIL_LONG_03 = "SPEECH_WIZARD_LAUGH_EVIL_LONG_03";
    /// <summary>
    /// The cast speech numbers are 02, 03, 04, 06 and 08 only, zero padded, while CAST_SPELL and
    /// DIE below use unpadded 1 to 3.
    /// </summary>
    public const string SPEECH_WIZARD_CAST_02 = "SPEECH_WIZARD_CAST_02";
    public const string SPEECH_WIZARD_CAST_03 = "SPEECH_WIZARD_CAST_03";
    public const string SPEECH_WIZARD_CAST_04 = "SPEECH_WIZARD_CAST_04";
    public const string SPEECH_WIZARD_CAST_06 = "SPEECH_WIZARD_CAST_06";
    public const string SPEECH_WIZARD_CAST_08 = "SPEECH_WIZARD_CAST_08";
    public const string SPEECH_CAST_SPELL_1 = "SPEECH_CAST_SPELL_1";
    public const string SPEECH_CAST_SPELL_2 = "SPEECH_CAST_SPELL_2";
    public const string SPEECH_CAST_SPELL_3 = "SPEECH_CAST_SPELL_3";
    public const string SPEECH_WIZARD_DIE_1 = "SPEECH_WIZARD_DIE_1";
    public const string SPEECH_WIZARD_DIE_2 = "SPEECH_WIZARD_DIE_2";
    public const string SPEECH_WIZARD_DIE_3 = "SPEECH_WIZARD_DIE_3";

    // Wizard audio effects
    public const string SPEECH_WIZARD_CAST_ = "SPEECH_WIZARD_CAST_";
    /// <summary>
    /// A prefix of both the evil and the happy laugh names, so it matches more entries than
    /// SPEECH_WIZARD_LAUGH_EVIL_ below.
    /// </summary>
    public const string SPEECH_WIZARD_LAUGH_ = "SPEECH_WIZARD_LAUGH_";
    public const string SPEECH_WIZARD_CHEER_ = "SPEECH_WIZARD_CHEER_";
    public const string SPEECH_WIZARD_LAUGH_EVIL_ = "SPEECH_WIZARD_LAUGH_EVIL_";
    public const string SPEECH_WIZARD_SAD_ = "SPEECH_WIZARD_SAD_";

    //Location SFX
		public const string SPLASH_1 = "SFX_SPLASH_1";
		public const string SPLASH_2 = "SFX_SPLASH_2";
		public const string SPLASH_3 = "SFX_SPLASH_3";
		public const string SPLASH_4 = "SFX_SPLASH_4";

		public const string STAR_MOVE_1 = "SFX_STAR_MOVE_1";
		public const string STAR_MOVE_2 = "SFX_STAR_MOVE_2";
		public const string STAR_MOVE_3 = "SFX_STAR_MOVE_3";
		public const string STAR_MOVE_4 = "SFX_STAR_MOVE_4";

        /// <summary>
        /// Unlike BRICK_LOST above, these puzzle variants do carry the SFX_ prefix.
        /// </summary>
        public const string BRICK_LOST_PUZZLE_1 = "SFX_BRICK_LOST_PUZZLE_1";
        public const string BRICK_LOST_PUZZLE_2 = "SFX_BRICK_LOST_PUZZLE_2";
        public const string BRICK_LOST_PUZZLE_3 = "SFX_BRICK_LOST_PUZZLE_3";
        public const string BRICK_LOST_PUZZLE_4 = "SFX_BRICK_LOST_PUZZLE_4";

        /// <summary>
        /// The value SFX_COUNTDOWN differs from COUNT further down, whose value is SFX_COUNT.
        /// </summary>
        public const string COUNTDOWN = "SFX_COUNTDOWN";
    public const string LASER_START = "SFX_LASER_START";
    public const string COIN_1 = "SFX_COIN_1";
    public const string COIN_2 = "SFX_COIN_2";
    public const string COIN_3 = "SFX_COIN_3";
    public const string FINISH_TOWER = "SFX_FINISH_TOWER";
    public const string DRUM_ROLL = "SFX_DRUM_ROLL";
    public const string ROOF_PLACED = "SFX_ROOF_PLACED";
    public const string RUMBLE = "SFX_RUMBLE";
    public const string EXPLOSION = "SFX_EXPLOSION";

    /// <summary>
    /// Static, not const, and without the SFX_ prefix; the same holds for the lightning, gong and
    /// count-up fields below.
    /// </summary>
    public static string LEVEL_UP = "LEVEL_UP";
    public static string LEVEL_DOWN = "LEVEL_DOWN";
    public static string EXPERIENCE_GAINED = "EXPERIENCE_GAINED";

    // Countdown
    public const string COUNT = "SFX_COUNT";

    // Brick Count
    public const string BRICK_COUNT = "SFX_BRICK_COUNT";

    // Lightning
    public static string LIGHTNING_STRIKE_01 = "LIGHTNING_STRIKE_01";
    public static string LIGHTNING_STRIKE_02 = "LIGHTNING_STRIKE_02";
    public static string LIGHTNING_STRIKE_03 = "LIGHTNING_STRIKE_03";

    // Finish line sounds
    public static string GONG = "GONG";
    public static string COUNT_UP_LONG = "COUNT_UP_LONG";
    public static string COUNT_UP_SHORT = "COUNT_UP_SHORT";

    // Winner winner!
    public const string STINGER_WIN = "STINGER_WIN";
    public const string STINGER_LOSE = "STINGER_LOSE";
}


/// <summary>
/// A second class here, holding a numeric value instead of a key.
/// </summary>
public class AudioVolume
{
    /// <summary>
    /// A float constant of 1. Its name matches AudioName.MUSIC_RACE, but nothing in either class
    /// ties the two together.
    /// </summary>
    public const float MUSIC_RACE = 1;
}
