using UnityEngine;
using TMPro;

/// <summary>
/// Put on a text object: shows the text of languageID in the current language, and follows changes of the id,
/// the language and the global replacements.
/// </summary>
public class UILanguageLabel : MonoBehaviour
{
	public string languageID;

	private string _shownLanguageID;
	private int _shownVersion = -1;

	protected void OnEnable()
	{
		UpdateLabel();
	}

	protected void Update()
	{
		if (languageID != _shownLanguageID || (Singleton<LanguageManager>.exists && Singleton<LanguageManager>.instance.version != _shownVersion))
		{
			UpdateLabel();
		}
	}

	public void UpdateLabel()
	{
		_shownLanguageID = languageID;
		if (string.IsNullOrEmpty(languageID))
		{
			return;
		}

		string text = LanguageManager.Gets(languageID);
		_shownVersion = LanguageManager.instance.version;

		TextMeshProUGUI textMeshProUGUI = GetComponent<TextMeshProUGUI>();
		if (textMeshProUGUI != null)
		{
			textMeshProUGUI.text = text;
			return;
		}

		TextMeshPro textMeshPro = GetComponent<TextMeshPro>();
		if (textMeshPro != null)
		{
			textMeshPro.text = text;
			return;
		}

		UnityEngine.UI.Text uiText = GetComponent<UnityEngine.UI.Text>();
		if (uiText != null)
		{
			uiText.text = text;
		}
	}
}
