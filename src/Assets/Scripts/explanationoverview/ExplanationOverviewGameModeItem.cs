/*
 * Builds one game-mode page of the overview carousel from an ExplanationOverviewModel. It writes
 * the localized title and subtitle and places the mode image. It then either fills the difficulty
 * panel with per-difficulty spell images or hides that panel.
 */
using UnityEngine;
using TMPro;

public class ExplanationOverviewGameModeItem : ScrollPanelItemRenderer
{
	private TextMeshProUGUI _title;
	private TextMeshProUGUI _subtitle;
	private GameObject _imageContainer;
	public ExplanationOverviewGameModeItem(SelectModel selectModel) : base(selectModel)
	{
		skin = Singleton<ResourceManager>.instance.InstantiateByName("EXPLANATION_OVERVIEW_ITEM");
		// The cast throws for a plain SelectModel, which is why ExplanationOverviewItem sends the
		// controls entry to a different renderer.
		ExplanationOverviewModel model = (ExplanationOverviewModel)selectModel;
		_title = WBTools.FindChildByName(skin, "Title").GetComponent<TextMeshProUGUI>();
		_subtitle = WBTools.FindChildByName(skin, "Subtitle").GetComponent<TextMeshProUGUI>();
		_title.text = LanguageManager.Gets(model.title);
		_subtitle.text = LanguageManager.Gets(model.subtitle);
		_imageContainer = WBTools.FindChildByName(skin, "ModeImageContainer");
		Singleton<ResourceManager>.instance.InstantiateByName(model.image, Vector3.zero, _imageContainer);

		GameObject difficultiesObject = WBTools.FindChildByName(skin, "Difficulties");
		// Without difficulty info, the whole Difficulties block is hidden rather than left with
		// empty slots.
		if (model.showDifficulty)
		{
			TextMeshProUGUI subtitle = WBTools.FindChildByName(difficultiesObject, "DifficultySubtitleSpecial").GetComponent<TextMeshProUGUI>();
			// Only the pro difficulty's subtitle is written here; a null one blanks the label.
			if (model.proSubtitle != null)
			{
				subtitle.text = LanguageManager.Gets(model.proSubtitle);
			}
			else
			{
				subtitle.text = string.Empty;
			}

			// Each spell slot is filled only when its resource name is non-null, so a mode can
			// leave out any of the six images and that slot stays empty.
			if (model.easyWhiteMagic != null)
			{
				Singleton<ResourceManager>.instance.InstantiateByName(model.easyWhiteMagic, Vector3.zero, WBTools.FindChildByName(difficultiesObject, "LightSpellsEasy"));
			}

			if (model.easyDarkMagic != null)
			{
				Singleton<ResourceManager>.instance.InstantiateByName(model.easyDarkMagic, Vector3.zero, WBTools.FindChildByName(difficultiesObject, "DarkSpellsEasy"));
			}

			if (model.normalWhiteMagic != null)
			{
				Singleton<ResourceManager>.instance.InstantiateByName(model.normalWhiteMagic, Vector3.zero, WBTools.FindChildByName(difficultiesObject, "LightSpellsNormal"));
			}

			if (model.normalDarkMagic != null)
			{
				Singleton<ResourceManager>.instance.InstantiateByName(model.normalDarkMagic, Vector3.zero, WBTools.FindChildByName(difficultiesObject, "DarkSpellsNormal"));
			}

			if (model.proWhiteMagic != null)
			{
				Singleton<ResourceManager>.instance.InstantiateByName(model.proWhiteMagic, Vector3.zero, WBTools.FindChildByName(difficultiesObject, "LightSpellsSpecial"));
			}

			if (model.proDarkMagic != null)
			{
				Singleton<ResourceManager>.instance.InstantiateByName(model.proDarkMagic, Vector3.zero, WBTools.FindChildByName(difficultiesObject, "DarkSpellsSpecial"));
			}

		}
		else
		{
			difficultiesObject.SetActive(false);
		}
	}
}
