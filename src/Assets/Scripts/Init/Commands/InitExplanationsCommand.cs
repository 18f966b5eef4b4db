/// <summary>
/// Fills ExplanationManager with explanation entries keyed by mode and difficulty, then with one
/// overview model per mode. The multiplayer race, survival and puzzle entries come in EASY, NORMAL
/// and PRO variants. These share title and text keys but differ in difficulty label, a PRO-only
/// subtitle, and two icon slots. Single-player entries pass false and empty strings where the
/// difficulty and subtitle go. The icon slots hold one of three constants or null.
/// </summary>
public class InitExplanationsCommand : AbstractCommand {
    public InitExplanationsCommand() : base(null, null) { }

    /// <summary>
    /// The constant names differ from the icon keys they hold: LEMON holds the magic-disabled icon
    /// key and LEFT_STICK the undo icon key.
    /// </summary>
    private const string LEMON = "EXPLANATION_ICON_MAGIC_DISABLED";
    private const string IVY = "EXPLANATION_ICON_IVY";
    private const string LEFT_STICK = "EXPLANATION_ICON_UNDO";

    public override void Execute()
    {
        ExplanationManager explanationManager = Singleton<ExplanationManager>.instance;

        // The arguments, in order, are title key, text key, image key, a bool, difficulty,
        // subtitle key, and two icon slots. The bool is true for every multiplayer entry and false
        // for every single-player one.
        explanationManager.AddExplanation("MULTIPLAYER_RACE_EASY", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_RACE", "EXPLANATION_MULTIPLAYER_RACE", "EXPLANATION_MODE_IMAGE_RACE", true, "EASY", null, null, LEMON));
        explanationManager.AddExplanation("MULTIPLAYER_RACE_NORMAL", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_RACE", "EXPLANATION_MULTIPLAYER_RACE", "EXPLANATION_MODE_IMAGE_RACE", true, "NORMAL", null, null, null));
        explanationManager.AddExplanation("MULTIPLAYER_RACE_PRO", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_RACE", "EXPLANATION_MULTIPLAYER_RACE", "EXPLANATION_MODE_IMAGE_RACE", true, "PRO", "EXPLANATION_MULTIPLAYER_RACE_PRO_SUBTITLE", null, null));

        // Survival EASY alone uses the _EASY image variant. NORMAL and PRO share the plain
        // survival image, and NORMAL is the only survival variant without LEMON.
        explanationManager.AddExplanation("MULTIPLAYER_SURVIVAL_EASY", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_SURVIVAL", "EXPLANATION_MULTIPLAYER_SURVIVAL", "EXPLANATION_MODE_IMAGE_SURVIVAL_EXPLANATIONS_EASY", true, "EASY", null, null, LEMON));
        explanationManager.AddExplanation("MULTIPLAYER_SURVIVAL_NORMAL", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_SURVIVAL", "EXPLANATION_MULTIPLAYER_SURVIVAL", "EXPLANATION_MODE_IMAGE_SURVIVAL_EXPLANATIONS", true, "NORMAL", null, null, null));
        explanationManager.AddExplanation("MULTIPLAYER_SURVIVAL_PRO", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_SURVIVAL", "EXPLANATION_MULTIPLAYER_SURVIVAL", "EXPLANATION_MODE_IMAGE_SURVIVAL_EXPLANATIONS", true, "PRO", "EXPLANATION_MULTIPLAYER_SURVIVAL_PRO_SUBTITLE", null, LEMON));
        
        // Puzzle is the only mode that fills the first icon slot, with LEFT_STICK, IVY and LEMON
        // for EASY, NORMAL and PRO. It is also the only mode with an icon on NORMAL.
        explanationManager.AddExplanation("MULTIPLAYER_PUZZLE_EASY", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_PUZZLE", "EXPLANATION_MULTIPLAYER_PUZZLE", "EXPLANATION_MODE_IMAGE_PUZZLE", true, "EASY", null, LEFT_STICK, LEMON));
        explanationManager.AddExplanation("MULTIPLAYER_PUZZLE_NORMAL", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_PUZZLE", "EXPLANATION_MULTIPLAYER_PUZZLE", "EXPLANATION_MODE_IMAGE_PUZZLE", true, "NORMAL", null, IVY, LEMON));
        explanationManager.AddExplanation("MULTIPLAYER_PUZZLE_PRO", new ExplanationStruct("EXPLANATION_TITLE_MULTIPLAYER_PUZZLE", "EXPLANATION_MULTIPLAYER_PUZZLE", "EXPLANATION_MODE_IMAGE_PUZZLE", true, "PRO", "EXPLANATION_MULTIPLAYER_PUZZLE_PRO_SUBTITLE", LEMON, LEMON));

		// Single-player entries pass string.Empty for difficulty and subtitle, not null, and leave
		// both icon slots null.
		explanationManager.AddExplanation("SINGLE_PLAYER_RACE_01", new ExplanationStruct("EXPLANATION_TITLE_SINGLE_PLAYER_RACE", "EXPLANATION_SINGLE_PLAYER_RACE", "EXPLANATION_MODE_IMAGE_RACE_SINGLE_PLAYER", false, string.Empty, string.Empty, null, null));
		explanationManager.AddExplanation("SINGLE_PLAYER_SURVIVAL_01", new ExplanationStruct("EXPLANATION_TITLE_SINGLE_PLAYER_SURVIVAL", "EXPLANATION_SINGLE_PLAYER_SURVIVAL", "EXPLANATION_MODE_IMAGE_SURVIVAL_EXPLANATIONS", false, string.Empty, string.Empty, null, null));
		explanationManager.AddExplanation("SINGLE_PLAYER_PUZZLE_01", new ExplanationStruct("EXPLANATION_TITLE_SINGLE_PLAYER_PUZZLE", "EXPLANATION_SINGLE_PLAYER_PUZZLE", "EXPLANATION_MODE_IMAGE_PUZZLE", false, string.Empty, string.Empty, null, null));

        // The nine arguments after the bool repeat the subtitle and two icons of the EASY, NORMAL
        // and PRO entries above, in that order. For puzzle that gives (null, LEFT_STICK, LEMON),
        // (null, IVY, LEMON) and (PRO subtitle, LEMON, LEMON), so any icon or subtitle change must
        // be made in both places.
        explanationManager.AddExplanationOverview(new ExplanationOverviewModel("EXPLANATION_TITLE_MULTIPLAYER_RACE", "EXPLANATION_MULTIPLAYER_RACE", "EXPLANATION_MODE_IMAGE_RACE", true, null, null, LEMON, null, null, null, "EXPLANATION_MULTIPLAYER_RACE_PRO_SUBTITLE", null, null));
        explanationManager.AddExplanationOverview(new ExplanationOverviewModel("EXPLANATION_TITLE_MULTIPLAYER_SURVIVAL", "EXPLANATION_MULTIPLAYER_SURVIVAL", "EXPLANATION_MODE_IMAGE_SURVIVAL_EXPLANATIONS", true, null, null, LEMON, null, null, null, "EXPLANATION_MULTIPLAYER_SURVIVAL_PRO_SUBTITLE", null, LEMON));
        explanationManager.AddExplanationOverview(new ExplanationOverviewModel("EXPLANATION_TITLE_MULTIPLAYER_PUZZLE", "EXPLANATION_MULTIPLAYER_PUZZLE", "EXPLANATION_MODE_IMAGE_PUZZLE", true, null, LEFT_STICK, LEMON, null, IVY, LEMON, "EXPLANATION_MULTIPLAYER_PUZZLE_PRO_SUBTITLE", LEMON, LEMON));

		// Single-player overviews put string.Empty in each group's subtitle position and null in
		// the icon positions, matching their entries' empty subtitle and null icons.
		explanationManager.AddExplanationOverview(new ExplanationOverviewModel("EXPLANATION_TITLE_SINGLE_PLAYER_RACE", "EXPLANATION_SINGLE_PLAYER_RACE", "EXPLANATION_MODE_IMAGE_RACE_SINGLE_PLAYER", false, string.Empty, null, null, string.Empty, null, null, string.Empty, null, null));
		explanationManager.AddExplanationOverview(new ExplanationOverviewModel("EXPLANATION_TITLE_SINGLE_PLAYER_SURVIVAL", "EXPLANATION_SINGLE_PLAYER_SURVIVAL", "EXPLANATION_MODE_IMAGE_SURVIVAL_EXPLANATIONS", false, string.Empty, null, null, string.Empty, null, null, string.Empty, null, null));
		explanationManager.AddExplanationOverview(new ExplanationOverviewModel("EXPLANATION_TITLE_SINGLE_PLAYER_PUZZLE", "EXPLANATION_SINGLE_PLAYER_PUZZLE", "EXPLANATION_MODE_IMAGE_PUZZLE", false, string.Empty, null, null, string.Empty, null, null, string.Empty, null, null));

        // The log line is written only after all twelve entries and six overviews are added.
        OnScreenLog.Add("explanations initialised");
        _CommandDone(SUCCESS, null);
    }
}
