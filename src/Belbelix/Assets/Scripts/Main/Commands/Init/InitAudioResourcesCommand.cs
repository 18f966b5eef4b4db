/*
 * Builds the game's audio lookup table by pairing short string keys with asset paths, so other
 * code can ask for a clip by key instead of by path. Execute does all of the work in one
 * synchronous pass. It calls RegisterResource on the shared ResourceManager once per key, and for
 * a numbered series it uses the _RegisterMultiple helper. It then adds concurrency rules to the
 * shared AudioManager for a few keys it has just registered. Last, it reports success through
 * _CommandDone, so whatever runs the command sees it finish only after every registration has
 * returned.
 */
using UnityEngine;

/// <summary>
/// A command object in the AbstractCommand family: it holds no fields or state of its own, and its
/// only effect is on the two singletons it calls. Any step that plays or looks up audio by key
/// should run after this command has finished.
/// </summary>
public class InitAudioResourcesCommand : AbstractCommand 
{
	public InitAudioResourcesCommand() 
		: base()
	{}

	/// <summary>
	/// Runs every registration in the fixed order written here, then signals completion. If a
	/// RegisterResource or AddAudioRule call throws, the calls after it are skipped and
	/// _CommandDone is never reached, so the caller is not told the command finished. Keys are
	/// plain strings, and most are literals, so a key used elsewhere must match its spelling here
	/// exactly, including the odd spellings as they stand, for example "SFX_GRAS_GROW_1" and
	/// "SFX_CAST_".
	/// </summary>
	public override void Execute ()
	{
		// Music tracks come first; the two menu keys point at two different files that share the
		// same numeric prefix.
		Singleton<ResourceManager>.instance.RegisterResource ("MUSIC_RACE", "Audio/Music/000_Track_01_single_speed");
		Singleton<ResourceManager>.instance.RegisterResource ("MUSIC_RACE_PRO", "Audio/Music/056_Racepro_v3");
		Singleton<ResourceManager>.instance.RegisterResource ("MUSIC_SURVIVAL", "Audio/Music/004_Survival");
		Singleton<ResourceManager>.instance.RegisterResource ("MUSIC_PUZZLE", "Audio/Music/002_Puzzle_v2");
		Singleton<ResourceManager>.instance.RegisterResource ("MUSIC_MENU_1", "Audio/Music/044_Music_menu");
		Singleton<ResourceManager>.instance.RegisterResource ("MUSIC_MENU_2", "Audio/Music/044_Menu");

		// Race, survival and puzzle each get a start stinger, and win and lose each get a stinger
		// key plus a separate loop key. Playing the stinger and then the loop is up to the playing
		// code, not to this table.
		Singleton<ResourceManager>.instance.RegisterResource ("RACE_SFX_START_STINGER", "Audio/Music/000_Track_01_Race_stinger");
		Singleton<ResourceManager>.instance.RegisterResource ("SURVIVAL_SFX_START_STINGER", "Audio/Music/004_Track_02_Spooky_Stinger");
		Singleton<ResourceManager>.instance.RegisterResource ("PUZZLE_SFX_START_STINGER", "Audio/Music/002_Track_03_Puzzle_stinger");
		Singleton<ResourceManager>.instance.RegisterResource ("STINGER_WIN", "Audio/Music/046_Win_game_stinger");
		Singleton<ResourceManager>.instance.RegisterResource ("MUSIC_WIN", "Audio/Music/046_Win_game_loop");
		Singleton<ResourceManager>.instance.RegisterResource ("STINGER_LOSE", "Audio/Music/045_Lose_game_stinger");
		Singleton<ResourceManager>.instance.RegisterResource ("MUSIC_LOSE", "Audio/Music/045_Lose_game_loop");

		// The sound-effect section: the keys are written as constants, and the paths point under
		// Audio/SFX.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED", "Audio/SFX/007_Brick_land");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_HEAVY", "Audio/SFX/007_Brick_land_heavy");
		Singleton<ResourceManager>.instance.RegisterResource ("BRICK_LOST", "Audio/SFX/057_Lose_brick_v3");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_SPAWN", "Audio/SFX/004_Brick_spawn");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_ROTATE", "Audio/SFX/028_Rotate_brick");
		// The two light-magic cast keys share their files with SFX_BRICK_ZAPPED_1 and
		// SFX_BRICK_ZAPPED_2 below, so two keys resolve to the same path.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_CAST_LIGHT_MAGIC_1", "Audio/SFX/013_Cast_lightning_level_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_CAST_LIGHT_MAGIC_2", "Audio/SFX/013_Cast_lightning_level_02");
        Singleton<ResourceManager>.instance.RegisterResource("SFX_CAST_DARK_MAGIC", "Audio/SFX/064_Cast_dark_magic");
        // The key is the literal "SFX_CAST_" with nothing after the underscore, so a lookup has to
        // use that exact string.
        Singleton<ResourceManager>.instance.RegisterResource("SFX_CAST_", "Audio/SFX/037_Zap_enemy");
        // These keys are aliases: each points at the same path as the matching
        // SFX_CAST_LIGHT_MAGIC key above, so the two effects can be played under separate names
        // without a second asset.
        Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_ZAPPED_1", "Audio/SFX/013_Cast_lightning_level_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_ZAPPED_2", "Audio/SFX/013_Cast_lightning_level_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_PICKUP_SPELL", "Audio/SFX/006_Pickup_spell");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_FINISH_TOWER", "Audio/SFX/016_Finish_tower");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_DRUM_ROLL", "Audio/SFX/017_Drum_roll");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_ROOF_PLACED", "Audio/SFX/018_Roof_placed");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_RUMBLE", "Audio/SFX/026_Rumble");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_EXPLOSION", "Audio/SFX/11_explosion_01");
		// Numbered variant sets such as SPLASH_1 to 4, IVY_1 to 4 and CHAIN_1 to 4 carry the
		// variant number in the key. Code that builds a key from a random index must stay inside
		// each set's range.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPLASH_1", "Audio/SFX/038_Water_splash_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPLASH_2", "Audio/SFX/038_Water_splash_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPLASH_3", "Audio/SFX/038_Water_splash_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPLASH_4", "Audio/SFX/038_Water_splash_04");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_IVY_1", "Audio/SFX/040_Spell_ivy_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_IVY_2", "Audio/SFX/040_Spell_ivy_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_IVY_3", "Audio/SFX/040_Spell_ivy_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_IVY_4", "Audio/SFX/040_Spell_ivy_04");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BUBBLE_POP", "Audio/SFX/039_Bubble_pop");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_CHAIN_1", "Audio/SFX/041_Spell_chain_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_CHAIN_2", "Audio/SFX/041_Spell_chain_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_CHAIN_3", "Audio/SFX/041_Spell_chain_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_CHAIN_4", "Audio/SFX/041_Spell_chain_04");

		// Skeleton attacks have four variants and bites have two, so a shared random index for
		// both sets would be out of range for bites above 2.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SKELETON_ATTACK_1", "Audio/SFX/042_Skeleton_attack_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SKELETON_ATTACK_2", "Audio/SFX/042_Skeleton_attack_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SKELETON_ATTACK_3", "Audio/SFX/042_Skeleton_attack_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SKELETON_ATTACK_4", "Audio/SFX/042_Skeleton_attack_04");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SKELETON_BITE_1", "Audio/SFX/043_Skeleton_bite_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SKELETON_BITE_2", "Audio/SFX/043_Skeleton_bite_02");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SWOOSH", "Audio/SFX/011_Swoosh");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_WINNER", "Audio/SFX/032_Score_tail");

		// Three coin variants are registered, numbered 1 to 3.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_COIN_1", "Audio/SFX/003_Coin_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_COIN_2", "Audio/SFX/003_Coin_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_COIN_3", "Audio/SFX/003_Coin_03");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_MENU_CRUMBLE", "Audio/SFX/048_Menu_crumble");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_GAME_START", "Audio/SFX/049_Start_game_v2");

		// SFX_BRICK_COUNT and SFX_COUNT are separate keys that point at two different files.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_COUNT", "Audio/SFX/054_Count");
		Singleton<ResourceManager>.instance.RegisterResource("SFX_COUNT", "Audio/SFX/054_Count_v3");
        Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_NUDGE", "Audio/SFX/059_Nudge_brick_v2");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_MOVE", "Audio/SFX/056_Move_brick_v2");

		// The ambience loops are registered under the AMBIENCE_ prefix, but their files sit under
		// Audio/SFX like the other effects.
		Singleton<ResourceManager>.instance.RegisterResource ("AMBIENCE_WIND", "Audio/SFX/060_Ambience_wind");
        Singleton<ResourceManager>.instance.RegisterResource("AMBIENCE_BREEZE", "Audio/SFX/091_Ambience_breeze");
		Singleton<ResourceManager>.instance.RegisterResource ("AMBIENCE_WATER", "Audio/SFX/063_Ambience_water");
		Singleton<ResourceManager>.instance.RegisterResource ("AMBIENCE_GHOSTS", "Audio/SFX/061_Ambience_spooky");
		Singleton<ResourceManager>.instance.RegisterResource ("AMBIENCE_STORM", "Audio/SFX/099_Ambience_storm_v4");
		// Each of these sets (star move 1 to 4, grass grow 1 to 4, petrify 1 to 5) has its own
		// count. The grass keys are reused by the concurrency rules near the end of Execute.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_STAR_MOVE_1", "Audio/SFX/062_Ambience_stars_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_STAR_MOVE_2", "Audio/SFX/062_Ambience_stars_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_STAR_MOVE_3", "Audio/SFX/062_Ambience_stars_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_STAR_MOVE_4", "Audio/SFX/062_Ambience_stars_04");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_GRAS_GROW_1", "Audio/SFX/065_Grass_grow_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_GRAS_GROW_2", "Audio/SFX/065_Grass_grow_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_GRAS_GROW_3", "Audio/SFX/065_Grass_grow_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_GRAS_GROW_4", "Audio/SFX/065_Grass_grow_04");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_LARGE_BRICK", "Audio/SFX/066_Enlarge_bricks");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_PETRIFY_1", "Audio/SFX/067_Petrify_brick_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_PETRIFY_2", "Audio/SFX/067_Petrify_brick_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_PETRIFY_3", "Audio/SFX/067_Petrify_brick_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_PETRIFY_4", "Audio/SFX/067_Petrify_brick_04");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_PETRIFY_5", "Audio/SFX/067_Petrify_brick_05");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BUBBLE", "Audio/SFX/068_Grow_bubble");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPAWN_MYSTERY_BRICK", "Audio/SFX/069_Mystery_brick");

		// Registers the 23 rotation keys SFX_BRICK_ROTATED_PIANO_1 to SFX_BRICK_ROTATED_PIANO_23.
		// The key gets the bare number, while the file name is zero-padded: for example, 7 gives
		// the key "SFX_BRICK_ROTATED_PIANO_7" with the path "Audio/SFX/070_Piano_brick_07".
		_RegisterMultiple("SFX_BRICK_ROTATED_PIANO_", "Audio/SFX/070_Piano_brick_", 1, 23);
		// The three piano landing keys are written out by hand, with their two-digit file numbers
		// spelled into the paths.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_PIANO_1", "Audio/SFX/071_Piano_brick_land_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_PIANO_2", "Audio/SFX/071_Piano_brick_land_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_PIANO_3", "Audio/SFX/071_Piano_brick_land_03");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPAWN_MINIBASE", "Audio/SFX/072_Spawn_minibase");
		// The auto-rotate start sound has its own key, apart from the three numbered variants.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_AUTO_ROTATE_START", "Audio/SFX/073_Auto_rotate_start");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_AUTO_ROTATE_1", "Audio/SFX/073_Auto_rotate_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_AUTO_ROTATE_2", "Audio/SFX/073_Auto_rotate_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_AUTO_ROTATE_3", "Audio/SFX/073_Auto_rotate_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_AUTO_BUILD", "Audio/SFX/074_Auto_build_loop");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_AUTO_1", "Audio/SFX/075_Autobrick_hit_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_AUTO_2", "Audio/SFX/075_Autobrick_hit_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_AUTO_3", "Audio/SFX/075_Autobrick_hit_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_AUTO_4", "Audio/SFX/075_Autobrick_hit_04");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_AUTO_5", "Audio/SFX/075_Autobrick_hit_05");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPAWN_BALLOON", "Audio/SFX/076_Spawn_balloon");
		// The balloon collision key reuses the brick-spawn file already registered under
		// SFX_BRICK_SPAWN, so the two keys share one path.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BALLOON_COLLISION", "Audio/SFX/004_Brick_spawn");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BALLOON_DOWN_1", "Audio/SFX/077_Hit_balloon_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BALLOON_DOWN_2", "Audio/SFX/077_Hit_balloon_02");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPAWN_ICE_BRICK", "Audio/SFX/078_Spawn_icebrick");
		// The ice-brick landing set has four variants.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_ICE_1", "Audio/SFX/079_Ice_brick_hit_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_ICE_2", "Audio/SFX/079_Ice_brick_hit_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_ICE_3", "Audio/SFX/079_Ice_brick_hit_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_PLACED_ICE_4", "Audio/SFX/079_Ice_brick_hit_04");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPAWN_LIFE", "Audio/SFX/080_Spawn_life_v2");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_LIFE", "Audio/SFX/081_Pickup_life_v2");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_FAST_BRICKS", "Audio/SFX/082_Fast_bricks");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_FAST_BRICK_LOOP", "Audio/SFX/083_Drop_fastbricks");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_SPAWN_MIST", "Audio/SFX/084_Spawn_fog");

		Singleton<ResourceManager>.instance.RegisterResource ("SFX_HEART_BLINK", "Audio/SFX/087_Last_heart_v2");
		// This path is registered a second time near the end of Execute under
		// AudioName.LEVEL_DOWN, so two keys resolve to the same file.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_WIZARD_LOSE", "Audio/SFX/089_Wizard_lose_v2");

		// The puzzle-mode brick-loss set has four variants; the plain BRICK_LOST key earlier
		// points at a different file.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_LOST_PUZZLE_1", "Audio/SFX/090_Brick_drop_sand_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_LOST_PUZZLE_2", "Audio/SFX/090_Brick_drop_sand_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_LOST_PUZZLE_3", "Audio/SFX/090_Brick_drop_sand_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_LOST_PUZZLE_4", "Audio/SFX/090_Brick_drop_sand_04");

		// One falling-brick clip is registered, with no numbered variants.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_BRICK_FALL", "Audio/SFX/058_Falling_brick_01");

		Singleton<ResourceManager>.instance.RegisterResource ("AMBIENCE_MENU", "Audio/SFX/092_Ambience_menu");

        Singleton<ResourceManager>.instance.RegisterResource ("SFX_COUNTDOWN", "Audio/SFX/093_Countdown");

        Singleton<ResourceManager>.instance.RegisterResource ("SFX_LASER_START", "Audio/SFX/095_Spawn_laser");

        Singleton<ResourceManager>.instance.RegisterResource ("SFX_MENU_CONFIRM", "Audio/SFX/096_Menu_confirm");
        Singleton<ResourceManager>.instance.RegisterResource ("SFX_MENU_CANCEL", "Audio/SFX/097_Menu_back");

		// The intense dark-magic cast is a separate key from SFX_CAST_DARK_MAGIC registered
		// earlier.
		Singleton<ResourceManager>.instance.RegisterResource ("SFX_CAST_DARK_MAGIC_INTENSE", "Audio/SFX/094_Dark_magic_intense");


		// In the speech keys the numbers are copied from the file names, so the "yay" set has gaps
		// (02, 05, 07, 09). Any code that picks one of these by number must use only these values.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_YAY_02", "Audio/Speech/yay_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_YAY_05", "Audio/Speech/yay_05");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_YAY_07", "Audio/Speech/yay_07");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_YAY_09", "Audio/Speech/yay_09");

		// The wizard cast set uses the file numbers 02, 03, 04, 06 and 08. These keys have
		// two-digit suffixes, so they do not clash with the digit-pair keys such as
		// "SPEECH_WIZARD_CAST_16" registered further down.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_02", "Audio/Speech/cast_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_03", "Audio/Speech/cast_03");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_04", "Audio/Speech/cast_04");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_06", "Audio/Speech/cast_06");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_08", "Audio/Speech/cast_08");

		// These keys use a different prefix, SPEECH_CAST_SPELL_, with the three single-digit
		// indices 1 to 3.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_CAST_SPELL_1", "Audio/Speech/wizard_cast_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_CAST_SPELL_2", "Audio/Speech/wizard_cast_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_CAST_SPELL_3", "Audio/Speech/wizard_cast_3");

		// Here the key index and the file number differ: DIE_1 and DIE_2 point at sad_01 and
		// sad_02, but DIE_3 points at sad_05.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_DIE_1", "Audio/Speech/sad_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_DIE_2", "Audio/Speech/sad_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_DIE_3", "Audio/Speech/sad_05");

		// The short evil laughs cover 01 to 05 and 07 to 09, with no 06, while the short happy
		// laughs below cover 01 to 08 without gaps.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_SHORT_01", "Audio/Speech/laugh_evil_short01");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_SHORT_02", "Audio/Speech/laugh_evil_short02");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_SHORT_03", "Audio/Speech/laugh_evil_short03");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_SHORT_04", "Audio/Speech/laugh_evil_short04");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_SHORT_05", "Audio/Speech/laugh_evil_short05");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_SHORT_07", "Audio/Speech/laugh_evil_short07");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_SHORT_08", "Audio/Speech/laugh_evil_short08");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_SHORT_09", "Audio/Speech/laugh_evil_short09");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_01", "Audio/Speech/laugh_happy_short01");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_02", "Audio/Speech/laugh_happy_short02");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_03", "Audio/Speech/laugh_happy_short03");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_04", "Audio/Speech/laugh_happy_short04");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_05", "Audio/Speech/laugh_happy_short05");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_06", "Audio/Speech/laugh_happy_short06");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_07", "Audio/Speech/laugh_happy_short07");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_08", "Audio/Speech/laugh_happy_short08");

		// The long laughs are registered under the LAUGH_EVIL_LONG_ keys, though their file names
		// do not contain "evil".
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_LONG_01", "Audio/Speech/laugh_long_01");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_LONG_02", "Audio/Speech/laugh_long_02");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_LONG_03", "Audio/Speech/laugh_long_03");

		// From here the keys come from AudioName members rather than literals. Whatever string
		// each member holds becomes the key, so callers must look these up through the same
		// members.
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.MENU_SELECT_01		, "Audio/SFX/051_Select_item_01" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.MENU_SELECT_02		, "Audio/SFX/051_Select_item_02" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.MENU_SELECT_03		, "Audio/SFX/051_Select_item_03" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.MENU_SELECT_04		, "Audio/SFX/051_Select_item_04" );

		// Three lightning strike variants, numbered 01 to 03.
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.LIGHTNING_STRIKE_01	, "Audio/SFX/099_Ambience_thunderstrikes_01" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.LIGHTNING_STRIKE_02	, "Audio/SFX/099_Ambience_thunderstrikes_02" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.LIGHTNING_STRIKE_03	, "Audio/SFX/099_Ambience_thunderstrikes_03" );

		// The long and short count-up sounds are two separate keys with separate files.
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.COUNT_UP_LONG		, "Audio/SFX/500_count_up_long" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.COUNT_UP_SHORT		, "Audio/SFX/500_count_up_short" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.GONG				, "Audio/SFX/100_Gong_v2" );
        Singleton<ResourceManager>.instance.RegisterResource(AudioName.LEVEL_UP             , "Audio/SFX/053_Medal_earned_gold");
		// LEVEL_DOWN shares its file with SFX_WIZARD_LOSE registered earlier.
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.LEVEL_DOWN			, "Audio/SFX/089_Wizard_lose_v2" );

		// The key is EXPERIENCE_GAINED with the amount joined to it, so there is one key per
		// amount. The amounts 100 and 250 point at the same file, and a lookup for any amount
		// other than 100, 250, 500, 1000 or -250 finds no entry from this table.
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.EXPERIENCE_GAINED+100, "Audio/SFX/101_XP_Count_250" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.EXPERIENCE_GAINED+250, "Audio/SFX/101_XP_Count_250" );
		Singleton<ResourceManager>.instance.RegisterResource ( AudioName.EXPERIENCE_GAINED+500, "Audio/SFX/101_XP_Count_500" );
        Singleton<ResourceManager>.instance.RegisterResource(AudioName.EXPERIENCE_GAINED+1000, "Audio/SFX/101_XP_Count_1000");
        // Adding -250 puts the negative amount, minus sign included, into the key. The file for
        // this key is a separate clip from the one used for +250.
        Singleton<ResourceManager>.instance.RegisterResource ( AudioName.EXPERIENCE_GAINED+-250, "Audio/SFX/101_XP_Count_min250" );

		// Rules are added only after the keys are registered; each rule is given a key string,
		// which must match a registered key exactly. What a ConcurrentAudioRule enforces is
		// decided in its own class, not here.
		MonoBehaviourSingleton<AudioManager>.instance.AddAudioRule ( new ConcurrentAudioRule ( "SFX_GRAS_GROW_1" )  );
		MonoBehaviourSingleton<AudioManager>.instance.AddAudioRule ( new ConcurrentAudioRule ( "SFX_GRAS_GROW_2" )  );
		MonoBehaviourSingleton<AudioManager>.instance.AddAudioRule ( new ConcurrentAudioRule ( "SFX_GRAS_GROW_3" )  );
		MonoBehaviourSingleton<AudioManager>.instance.AddAudioRule ( new ConcurrentAudioRule ( "SFX_GRAS_GROW_4" )  );
		// SFX_SPAWN_MIST gets a rule too, in addition to the four grass-grow keys.
		MonoBehaviourSingleton<AudioManager>.instance.AddAudioRule ( new ConcurrentAudioRule ( "SFX_SPAWN_MIST" )  );

		// C# joins strings left to right, so "SPEECH_WIZARD_CAST_"+1+6 gives
		// "SPEECH_WIZARD_CAST_16", not "SPEECH_WIZARD_CAST_7". Each key is the prefix, the variant
		// index and then the trailing digit. The files for keys ending in 6 all sit under
		// Animals/Tanuki.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+1+6, "Audio/Speech/Animals/Tanuki/cast_tanuki_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+2+6, "Audio/Speech/Animals/Tanuki/cast_tanuki_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+3+6, "Audio/Speech/Animals/Tanuki/cast_tanuki_3");
		// Index 4 points at cast_tanuki_3, the same file as index 3. This keeps a lookup for
		// "SPEECH_WIZARD_CAST_46" from missing.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+4+6, "Audio/Speech/Animals/Tanuki/cast_tanuki_3");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+1+6, "Audio/Speech/Animals/Tanuki/cheer_tanuki_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+2+6, "Audio/Speech/Animals/Tanuki/cheer_tanuki_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+3+6, "Audio/Speech/Animals/Tanuki/cheer_tanuki_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+4+6, "Audio/Speech/Animals/Tanuki/cheer_tanuki_4");
		// Here too the last index reuses the file of the one before it, so CHEER_56 and CHEER_46
		// share cheer_tanuki_4.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+5+6, "Audio/Speech/Animals/Tanuki/cheer_tanuki_4");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+1+6, "Audio/Speech/Animals/Tanuki/laugh_evil_tanuki_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+2+6, "Audio/Speech/Animals/Tanuki/laugh_evil_tanuki_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+3+6, "Audio/Speech/Animals/Tanuki/laugh_evil_tanuki_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+4+6, "Audio/Speech/Animals/Tanuki/laugh_evil_tanuki_4");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+5+6, "Audio/Speech/Animals/Tanuki/laugh_evil_tanuki_4");

		// The laugh and sad sets for this trailing digit stop at index 3, while cast stops at 4
		// and cheer at 5. Code that picks an index must respect the size of each set.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+1+6, "Audio/Speech/Animals/Tanuki/laugh_tanuki_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+2+6, "Audio/Speech/Animals/Tanuki/laugh_tanuki_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+3+6, "Audio/Speech/Animals/Tanuki/laugh_tanuki_3");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+1+6, "Audio/Speech/Animals/Tanuki/sad_tanuki_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+2+6, "Audio/Speech/Animals/Tanuki/sad_tanuki_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+3+6, "Audio/Speech/Animals/Tanuki/sad_tanuki_3");


		// The keys ending in 5 follow the same pattern, with files under Animals/Toucan: cast has
		// 5 entries, cheer 4, evil laugh 5, laugh 3 and sad 4. For example,
		// "SPEECH_WIZARD_CAST_"+5+5 gives "SPEECH_WIZARD_CAST_55".
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+1+5, "Audio/Speech/Animals/Toucan/cast_toucan_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+2+5, "Audio/Speech/Animals/Toucan/cast_toucan_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+3+5, "Audio/Speech/Animals/Toucan/cast_toucan_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+4+5, "Audio/Speech/Animals/Toucan/cast_toucan_4");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+5+5, "Audio/Speech/Animals/Toucan/cast_toucan_5");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+1+5, "Audio/Speech/Animals/Toucan/cheer_toucan_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+2+5, "Audio/Speech/Animals/Toucan/cheer_toucan_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+3+5, "Audio/Speech/Animals/Toucan/cheer_toucan_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+4+5, "Audio/Speech/Animals/Toucan/cheer_toucan_4");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+1+5, "Audio/Speech/Animals/Toucan/laugh_evil_toucan_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+2+5, "Audio/Speech/Animals/Toucan/laugh_evil_toucan_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+3+5, "Audio/Speech/Animals/Toucan/laugh_evil_toucan_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+4+5, "Audio/Speech/Animals/Toucan/laugh_evil_toucan_4");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+5+5, "Audio/Speech/Animals/Toucan/laugh_evil_toucan_5");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+1+5, "Audio/Speech/Animals/Toucan/laugh_toucan_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+2+5, "Audio/Speech/Animals/Toucan/laugh_toucan_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+3+5, "Audio/Speech/Animals/Toucan/laugh_toucan_3");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+1+5, "Audio/Speech/Animals/Toucan/sad_toucan_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+2+5, "Audio/Speech/Animals/Toucan/sad_toucan_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+3+5, "Audio/Speech/Animals/Toucan/sad_toucan_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+4+5, "Audio/Speech/Animals/Toucan/sad_toucan_4");

		// The keys ending in 4 point at files under Animals/Platypus: cast has 5 entries, cheer 5,
		// evil laugh 4, laugh 4 and sad 3.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+1+4, "Audio/Speech/Animals/Platypus/cast_platypus_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+2+4, "Audio/Speech/Animals/Platypus/cast_platypus_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+3+4, "Audio/Speech/Animals/Platypus/cast_platypus_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+4+4, "Audio/Speech/Animals/Platypus/cast_platypus_4");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+5+4, "Audio/Speech/Animals/Platypus/cast_platypus_5");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+1+4, "Audio/Speech/Animals/Platypus/cheer_platypus_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+2+4, "Audio/Speech/Animals/Platypus/cheer_platypus_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+3+4, "Audio/Speech/Animals/Platypus/cheer_platypus_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+4+4, "Audio/Speech/Animals/Platypus/cheer_platypus_4");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+5+4, "Audio/Speech/Animals/Platypus/cheer_platypus_5");
	
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+1+4, "Audio/Speech/Animals/Platypus/laugh_evil_platypus_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+2+4, "Audio/Speech/Animals/Platypus/laugh_evil_platypus_2");
		// Evil laugh indices 2, 3 and 4 all point at laugh_evil_platypus_2, so three keys share
		// one file.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+3+4, "Audio/Speech/Animals/Platypus/laugh_evil_platypus_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+4+4, "Audio/Speech/Animals/Platypus/laugh_evil_platypus_2");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+1+4, "Audio/Speech/Animals/Platypus/laugh_platypus_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+2+4, "Audio/Speech/Animals/Platypus/laugh_platypus_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+3+4, "Audio/Speech/Animals/Platypus/laugh_platypus_3");
		// Laugh index 4 repeats the file of index 3, and sad index 3 below repeats the file of
		// index 2.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+4+4, "Audio/Speech/Animals/Platypus/laugh_platypus_3");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+1+4, "Audio/Speech/Animals/Platypus/sad_platypus_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+2+4, "Audio/Speech/Animals/Platypus/sad_platypus_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+3+4, "Audio/Speech/Animals/Platypus/sad_platypus_2");

		// The keys ending in 7 point at files under Animals/Fish: cast has 5 entries, cheer 5,
		// evil laugh 5, laugh 4 and sad 4. Several of the higher indices repeat an earlier file.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+1+7, "Audio/Speech/Animals/Fish/cast_fish_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+2+7, "Audio/Speech/Animals/Fish/cast_fish_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+3+7, "Audio/Speech/Animals/Fish/cast_fish_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+4+7, "Audio/Speech/Animals/Fish/cast_fish_4");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CAST_"+5+7, "Audio/Speech/Animals/Fish/cast_fish_5");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+1+7, "Audio/Speech/Animals/Fish/cheer_fish_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+2+7, "Audio/Speech/Animals/Fish/cheer_fish_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+3+7, "Audio/Speech/Animals/Fish/cheer_fish_3");
		// Cheer indices 3, 4 and 5 all resolve to cheer_fish_3, and the evil-laugh set below does
		// the same with laugh_evil_fish_3.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+4+7, "Audio/Speech/Animals/Fish/cheer_fish_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_CHEER_"+5+7, "Audio/Speech/Animals/Fish/cheer_fish_3");
	
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+1+7, "Audio/Speech/Animals/Fish/laugh_evil_fish_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+2+7, "Audio/Speech/Animals/Fish/laugh_evil_fish_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+3+7, "Audio/Speech/Animals/Fish/laugh_evil_fish_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+4+7, "Audio/Speech/Animals/Fish/laugh_evil_fish_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_EVIL_"+5+7, "Audio/Speech/Animals/Fish/laugh_evil_fish_3");

		// Laugh indices 2 to 4 share laugh_fish_2, and sad indices 3 and 4 share sad_fish_3.
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+1+7, "Audio/Speech/Animals/Fish/laugh_fish_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+2+7, "Audio/Speech/Animals/Fish/laugh_fish_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+3+7, "Audio/Speech/Animals/Fish/laugh_fish_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_LAUGH_"+4+7, "Audio/Speech/Animals/Fish/laugh_fish_2");

		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+1+7, "Audio/Speech/Animals/Fish/sad_fish_1");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+2+7, "Audio/Speech/Animals/Fish/sad_fish_2");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+3+7, "Audio/Speech/Animals/Fish/sad_fish_3");
		Singleton<ResourceManager>.instance.RegisterResource ("SPEECH_WIZARD_SAD_"+4+7, "Audio/Speech/Animals/Fish/sad_fish_3");

		// Reached only when every call above has returned without throwing, so reporting SUCCESS
		// here means the whole table and all the rules are in place.
		_CommandDone(SUCCESS);
	}

	/// <summary>
	/// Registers audioName+i against file+si for each i from from to to, both ends included. If
	/// from is greater than to, the loop body never runs and nothing is registered.
	/// </summary>
	private void _RegisterMultiple ( string audioName, string file, int from, int to ){
		// The bound is inclusive (<=), so a call with 1 and 23 registers 23 keys, not 22.
		for ( int i=from ; i<=to ; i++ ){
			string si = i.ToString ();
			// Only one-character numbers get a leading zero, so 7 becomes "07" while 23 stays "23"
			// and 100 stays "100". A negative single digit such as -5 is two characters long and
			// so is not padded.
			if ( si.Length == 1 ){
				si = "0" + si;
			}
			// The key takes the raw int i, not the padded si, so keys have no leading zero while
			// file names do. For example, i=3 gives the key suffix "3" and the file suffix "03".
			Singleton<ResourceManager>.instance.RegisterResource(audioName+i, file+si);
		}
	}

}
