namespace VelraNix
{
	/// <summary>
	/// Groups of spell names as registered by the init spells command, for the achievements on spells used.
	/// </summary>
	public class SpellName
	{
		// The plain light and dark spells a wizard gets from spell lines
		public static readonly string[] REGULAR_SPELLS = new string[]
		{
			"MINIBASE",
			"PETRIFY",
			"IVY",
			"BUBBLE",
			"LARGE",
			"MYSTERY",
			"SLOW",
			"MIST",
			"GRASSY",
			"AUTO_ROTATE",
			"NO_ROTATE",
			"FAST",
			"ICE",
			"GHOST"
		};

		// Compound dark spells (SUPER_SPELL_ICON)
		public static readonly string[] SUPER_SPELLS = new string[]
		{
			"LARGE_NO_ROTATE",
			"LARGE_MYSTERY",
			"LARGE_NO_ROTATE_MYSTERY",
			"LARGE_ICE",
			"LARGE_ICE_SINGLE",
			"LARGE_AUTO_ROTATE",
			"FAST_NO_ROTATE",
			"FAST_LARGE",
			"FAST_MIST",
			"FAST_MYSTERY",
			"FAST_LARGE_NO_ROTATE_MYSTERY",
			"NO_ROTATE_MIST",
			"NO_ROTATE_MYSTERY",
			"ICE_MYSTERY",
			"ICE_AUTO_ROTATE",
			"SLOW_AUTO_ROTATE"
		};

		// Repeating dark spells (SUPER_DUPER_SPELL_ICON)
		public static readonly string[] SUPER_DUPER_SPELLS = new string[]
		{
			"FAST_NO_ROTATE_REPEATING",
			"ICE_AUTO_ROTATE_MYSTERY"
		};
	}
}
