using UnityEngine;

/// <summary>
/// Data for one page of the explanation overview. The title is passed to the base as both id and
/// name.
/// </summary>
public class ExplanationOverviewModel : SelectModel
{
	public string title { get; private set;}
	public string subtitle { get; private set; }
	public string image { get; private set; }
	public bool showDifficulty { get; private set; }

	//info dependent on if difficulty is being shown
	public string easySubtitle { get; private set; }
	/// <summary>
	/// These subtitle fields default to the empty string when omitted.
	/// </summary>
	public string normalSubtitle { get; private set; }
	public string proSubtitle { get; private set; }

	/// <summary>
	/// These spell prefab names default to null, which means no image is created for that slot.
	/// </summary>
	public string easyWhiteMagic { get; private set; }
	public string normalWhiteMagic { get; private set; }
	public string proWhiteMagic { get; private set; }

	public string easyDarkMagic { get; private set; }
	public string normalDarkMagic { get; private set; }
	public string proDarkMagic { get; private set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="ExplanationOverviewModel"/> class.
	/// </summary>
	/// <param name="titleIn">The title of the mode.</param>
	/// <param name="subtitleIn">The subtitle of the mode.</param>
	/// <param name="imageIn">The main image.</param>
	/// <param name="showDifficultyIn">if set to <c>true</c> [show difficulty in].</param>
	/// <param name="easySubtitleIn">Easy subtitle.</param>
	/// <param name="easyWhiteMagicIn">Easy white magic image.</param>
	/// <param name="easyDarkMagicIn">Easy dark magic image.</param>
	/// <param name="normalSubtitleIn">Normal subtitle.</param>
	/// <param name="normalWhiteMagicIn">Normal white magic image.</param>
	/// <param name="normalDarkMagicIn">Normal dark magic image.</param>
	/// <param name="proSubtitleIn">Pro subtitle.</param>
	/// <param name="proWhiteMagicIn">Pro white magic image.</param>
	/// <param name="proDarkMagicIn">Pro dark magic image.</param>
	public ExplanationOverviewModel(string titleIn, string subtitleIn, string imageIn, bool showDifficultyIn,
		string easySubtitleIn = "", string easyWhiteMagicIn = null, string easyDarkMagicIn = null, 
		string normalSubtitleIn = "", string normalWhiteMagicIn = null, string normalDarkMagicIn = null,
		string proSubtitleIn = "", string proWhiteMagicIn = null, string proDarkMagicIn = null) : base(titleIn, titleIn, null)
	{
		// Because the title is also the SelectModel id, a title equal to CONTROLS_ITEM would be
		// rendered as the controls page.
		title = titleIn;
		subtitle = subtitleIn;
		image = imageIn;
		showDifficulty = showDifficultyIn;
		easySubtitle = easySubtitleIn;
		normalSubtitle = normalSubtitleIn;
		proSubtitle = proSubtitleIn;

		easyWhiteMagic = easyWhiteMagicIn;
		normalWhiteMagic = normalWhiteMagicIn;
		proWhiteMagic = proWhiteMagicIn;
	
		easyDarkMagic = easyDarkMagicIn;
		normalDarkMagic = normalDarkMagicIn;
		proDarkMagic = proDarkMagicIn;
	}
}
