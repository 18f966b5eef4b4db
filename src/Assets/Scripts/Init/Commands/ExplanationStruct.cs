/// <summary>
/// What an explanation of a game mode shows: title, text and image of the mode and, for a mode with a difficulty,
/// the difficulty with its own subtitle and the light and dark magic used in it (language ids and resource names).
/// </summary>
public class ExplanationStruct
{
	public string title;
	public string subtitle;
	public string image;
	public bool showDifficulty;
	public string difficulty;
	public string difficultySubtitle;
	public string whiteMagic;
	public string darkMagic;

	public ExplanationStruct(string titleIn, string subtitleIn, string imageIn, bool showDifficultyIn, string difficultyIn,
		string difficultySubtitleIn, string whiteMagicIn, string darkMagicIn)
	{
		title = titleIn;
		subtitle = subtitleIn;
		image = imageIn;
		showDifficulty = showDifficultyIn;
		difficulty = difficultyIn;
		difficultySubtitle = difficultySubtitleIn;
		whiteMagic = whiteMagicIn;
		darkMagic = darkMagicIn;
	}
}
