/// <summary>
/// Fills the shared speech audio manager with clip sets for each SpeechID and then signals success.
/// The calls fall into five passes: the first registers each ID with only an array of clips, and
/// the next four pass an extra integer (6, 5, 4, then 7) that is also appended to every clip name
/// in that pass. Each SpeechAudioStruct gets a clip name and two floats; the second is 1.13
/// throughout, while the first is 1f, quietVolumeScale or num depending on the set. Every ID except
/// LAUGH_HARD is registered in all five passes.
/// </summary>
public class InitSpeechAudioCommand : AbstractCommand
{
	public InitSpeechAudioCommand() : base (null, null)
	{
	}

	public override void Execute()
	{
		// The instance is fetched once and reused, so every registration below goes to this same
		// object.
		SpeechAudioManager speechAudioManager = Singleton<SpeechAudioManager>.instance;
		// Used as the first float for the LAUGH, LAUGH_EVIL and LAUGH_HARD sets of the first pass,
		// while every other set in that pass uses 1f. Changing it here changes all three of those
		// sets at once.
		float quietVolumeScale = 0.8f;
		// First pass, with no integer argument. Names in this pass are written out in full rather
		// than built by concatenation, so the suffixes seen here are exactly the clip names passed
		// on.
		speechAudioManager.RegisterSpeech(SpeechID.STARTLE, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_DIE_1", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_DIE_2", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_DIE_3", 1f, 1.13f)
		});
		// Eight clips, each given quietVolumeScale, so all of them share the 0.8 value.
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_01", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_02", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_03", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_04", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_05", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_06", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_07", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_HAPPY_SHORT_08", quietVolumeScale, 1.13f)
		});
		// Eight clips for LAUGH_EVIL, again all sharing quietVolumeScale as their first float.
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH_EVIL, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_SHORT_01", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_SHORT_02", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_SHORT_03", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_SHORT_04", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_SHORT_05", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_SHORT_07", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_SHORT_08", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_SHORT_09", quietVolumeScale, 1.13f)
		});
		// LAUGH_HARD appears only in this pass. No later pass registers it, so its three clips are
		// its only set.
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH_HARD, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_LONG_01", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_LONG_02", quietVolumeScale, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_LONG_03", quietVolumeScale, 1.13f)
		});
		// Four CHEER clips, each with 1f as the first float.
		speechAudioManager.RegisterSpeech(SpeechID.CHEER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_YAY_02", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_YAY_05", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_YAY_07", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_YAY_09", 1f, 1.13f)
		});
		// ACTION, CAST_SELF and CAST_OTHER draw on overlapping clip names: ACTION lists seven, and
		// the two cast sets list five. A name may appear in several sets because each registration
		// gets its own new array.
		speechAudioManager.RegisterSpeech(SpeechID.ACTION, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_CAST_SPELL_1", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_CAST_SPELL_2", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_CAST_SPELL_3", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_03", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_04", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_06", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_08", 1f, 1.13f)
		});
		// Five names, all also present in ACTION's set.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_SELF, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_CAST_SPELL_1", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_CAST_SPELL_2", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_02", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_06", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_08", 1f, 1.13f)
		});
		// Same five names as CAST_SELF, with the SPEECH_WIZARD_CAST entries moved to the front.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_OTHER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_02", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_06", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_08", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_CAST_SPELL_1", 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_CAST_SPELL_2", 1f, 1.13f)
		});
		// Second pass: each call passes 6 and appends 6 to each name. A string plus an int
		// concatenates rather than adds, so "SPEECH_WIZARD_SAD_1" + 6 becomes
		// "SPEECH_WIZARD_SAD_16". The trailing digit of every name here equals the integer given
		// to RegisterSpeech.
		speechAudioManager.RegisterSpeech(SpeechID.STARTLE, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_1" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_2" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_3" + 6, 1f, 1.13f)
		}, 6);
		// Three LAUGH clips, for example "SPEECH_WIZARD_LAUGH_3" + 6 gives
		// "SPEECH_WIZARD_LAUGH_36".
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_1" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_2" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_3" + 6, 1f, 1.13f)
		}, 6);
		// Five clips, suffixes 16 through 56.
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH_EVIL, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_1" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_2" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_3" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_4" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_5" + 6, 1f, 1.13f)
		}, 6);
		// Five CHEER clips, built the same way with suffix 6.
		speechAudioManager.RegisterSpeech(SpeechID.CHEER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_1" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_2" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_3" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_4" + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_5" + 6, 1f, 1.13f)
		}, 6);
		// Once a string is on the left, each + concatenates left to right. So
		// "SPEECH_WIZARD_CAST_" + 1 + 6 yields "SPEECH_WIZARD_CAST_16", not
		// "SPEECH_WIZARD_CAST_7". Putting (1 + 6) in parentheses would change every name in these
		// sets.
		speechAudioManager.RegisterSpeech(SpeechID.ACTION, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 6, 1f, 1.13f)
		}, 6);
		// Repeats ACTION's four names exactly, in a fresh array.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_SELF, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 6, 1f, 1.13f)
		}, 6);
		// Also identical to ACTION's four names for this pass.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_OTHER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 6, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 6, 1f, 1.13f)
		}, 6);
		// Third pass, with 5: same layout as the second. Here STARTLE and CHEER have four clips
		// each, LAUGH three, and LAUGH_EVIL and the three cast sets five each.
		speechAudioManager.RegisterSpeech(SpeechID.STARTLE, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_1" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_2" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_3" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_4" + 5, 1f, 1.13f)
		}, 5);
		// For example "SPEECH_WIZARD_LAUGH_1" + 5 gives "SPEECH_WIZARD_LAUGH_15".
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_1" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_2" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_3" + 5, 1f, 1.13f)
		}, 5);
		// Five clips, suffixes 15 through 55.
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH_EVIL, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_1" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_2" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_3" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_4" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_5" + 5, 1f, 1.13f)
		}, 5);
		// Four CHEER clips with suffix 5.
		speechAudioManager.RegisterSpeech(SpeechID.CHEER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_1" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_2" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_3" + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_4" + 5, 1f, 1.13f)
		}, 5);
		// The fifth entry shows the concatenation clearly: "SPEECH_WIZARD_CAST_" + 5 + 5 gives
		// "SPEECH_WIZARD_CAST_55", not a name ending in 10.
		speechAudioManager.RegisterSpeech(SpeechID.ACTION, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 5, 1f, 1.13f)
		}, 5);
		// Same five names as ACTION in this pass.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_SELF, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 5, 1f, 1.13f)
		}, 5);
		// Also the same five names as ACTION.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_OTHER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 5, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 5, 1f, 1.13f)
		}, 5);
		// Holds 0.65, used as the first float for clips in the fourth pass in place of the 1f used
		// by the second and third passes.
		float num = 0.65f;
		// Fourth pass, with 4: names end in 4, so "SPEECH_WIZARD_SAD_1" + 4 gives
		// "SPEECH_WIZARD_SAD_14".
		speechAudioManager.RegisterSpeech(SpeechID.STARTLE, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_1" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_2" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_3" + 4, num, 1.13f)
		}, 4);
		// Four LAUGH clips in this pass, one more than in the passes for 6 and 5.
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_1" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_2" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_3" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_4" + 4, num, 1.13f)
		}, 4);
		// Four clips, suffixes 14 through 44.
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH_EVIL, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_1" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_2" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_3" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_4" + 4, num, 1.13f)
		}, 4);
		// Five CHEER clips built with suffix 4.
		speechAudioManager.RegisterSpeech(SpeechID.CHEER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_1" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_2" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_3" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_4" + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_5" + 4, 1f, 1.13f)
		}, 4);
		// Five cast names, from "SPEECH_WIZARD_CAST_14" to "SPEECH_WIZARD_CAST_54".
		speechAudioManager.RegisterSpeech(SpeechID.ACTION, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 4, num, 1.13f)
		}, 4);
		// Same five names as ACTION in this pass.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_SELF, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 4, num, 1.13f)
		}, 4);
		// Same five names again, each entry using num.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_OTHER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 4, num, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 4, num, 1.13f)
		}, 4);
		// Fifth pass, with 7, and back to 1f for every clip. STARTLE and LAUGH have four clips
		// each, and every other ID has five.
		speechAudioManager.RegisterSpeech(SpeechID.STARTLE, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_1" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_2" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_3" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_SAD_4" + 7, 1f, 1.13f)
		}, 7);
		// For example "SPEECH_WIZARD_LAUGH_4" + 7 gives "SPEECH_WIZARD_LAUGH_47".
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_1" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_2" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_3" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_4" + 7, 1f, 1.13f)
		}, 7);
		// Five clips, suffixes 17 through 57.
		speechAudioManager.RegisterSpeech(SpeechID.LAUGH_EVIL, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_1" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_2" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_3" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_4" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_LAUGH_EVIL_5" + 7, 1f, 1.13f)
		}, 7);
		// Five CHEER clips, suffixes 17 through 57.
		speechAudioManager.RegisterSpeech(SpeechID.CHEER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_1" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_2" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_3" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_4" + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CHEER_5" + 7, 1f, 1.13f)
		}, 7);
		// Same left-to-right concatenation: "SPEECH_WIZARD_CAST_" + 3 + 7 gives
		// "SPEECH_WIZARD_CAST_37".
		speechAudioManager.RegisterSpeech(SpeechID.ACTION, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 7, 1f, 1.13f)
		}, 7);
		// Same five names as ACTION for this pass.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_SELF, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 7, 1f, 1.13f)
		}, 7);
		// Same five names as well, completing the last pass.
		speechAudioManager.RegisterSpeech(SpeechID.CAST_OTHER, new SpeechAudioStruct[]
		{
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 1 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 2 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 3 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 4 + 7, 1f, 1.13f),
			new SpeechAudioStruct("SPEECH_WIZARD_CAST_" + 5 + 7, 1f, 1.13f)
		}, 7);

		// Reached only after every registration above returns; there is no failure path, so an
		// exception from any RegisterSpeech call leaves the command without a completion call.
		_CommandDone(SUCCESS);
	}
}
