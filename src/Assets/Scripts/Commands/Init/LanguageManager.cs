using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the texts of the game in the current language. The texts come from Resources/Language/&lt;locale&gt;.txt,
/// one "ID=text" a line ("\n" for a line break, lines starting with # are comments); any id a locale's file lacks
/// (or a locale without a file) falls back to the English file. Global replacements (e.g. "[continue]" to a button
/// sprite) and the parameters given with a request (e.g. "{worldName}") are filled into the text.
/// </summary>
public class LanguageManager : Singleton<LanguageManager> {
	public const string DEFAULT_LANGUAGE = "en";

	private const string _LANGUAGE_PATH = "Language/";

	public string currentLanguage { get; private set; }

	/// <summary>Counts the changes of language and replacements (labels compare it to see if they are up to date).</summary>
	public int version { get; private set; }

	private Dictionary<string, string> _texts;
	private Dictionary<string, string> _globalReplacements;
	private List<string> _missingIds;

	public LanguageManager() {
		_texts = new Dictionary<string, string>();
		_globalReplacements = new Dictionary<string, string>();
		_missingIds = new List<string>();
	}

	/// <summary>Shorthand for LanguageManager.instance.GetById(id).</summary>
	public static string Gets(string id) {
		return instance.GetById(id);
	}

	public void LoadLanguage(string locale) {
		if (string.IsNullOrEmpty(locale)) {
			locale = DEFAULT_LANGUAGE;
		}

		_texts.Clear();
		_missingIds.Clear();

		bool defaultLoaded = _LoadFile(DEFAULT_LANGUAGE);
		if (!defaultLoaded) {
			Debug.LogWarning("LanguageManager: no texts found for the default language (" + _LANGUAGE_PATH + DEFAULT_LANGUAGE + ")");
		}

		if (locale != DEFAULT_LANGUAGE && !_LoadFile(locale)) {
			Debug.Log("LanguageManager: no texts for locale " + locale + ", using " + DEFAULT_LANGUAGE);
		}

		currentLanguage = locale;
		_OnChange();
	}

	public bool HasId(string id) {
		_CheckLoaded();
		return id != null && _texts.ContainsKey(id);
	}

	/// <summary>The text with this id, with the given parameters and the global replacements filled in.
	/// An unknown id gives the id itself.</summary>
	public string GetById(string id, Dictionary<string, string> replacements = null) {
		if (string.IsNullOrEmpty(id)) {
			return string.Empty;
		}

		_CheckLoaded();

		string text;
		if (!_texts.TryGetValue(id, out text)) {
			if (!_missingIds.Contains(id)) {
				_missingIds.Add(id);
				Debug.LogWarning("LanguageManager: no text for id " + id + " in " + currentLanguage);
			}
			text = id;
		}

		if (replacements != null) {
			text = _Replace(text, replacements);
		}

		return _Replace(text, _globalReplacements);
	}

	/// <summary>Adds replacements filled into every text; a key already there gets the new value.</summary>
	public void RegisterGlobalReplacements(Dictionary<string, string> replacements) {
		if (replacements == null) {
			return;
		}

		foreach (KeyValuePair<string, string> replacement in replacements) {
			_globalReplacements[replacement.Key] = replacement.Value;
		}

		_OnChange();
	}

	private void _CheckLoaded() {
		if (currentLanguage == null) {
			LoadLanguage(DEFAULT_LANGUAGE);
		}
	}

	private bool _LoadFile(string locale) {
		TextAsset textAsset = Resources.Load<TextAsset>(_LANGUAGE_PATH + locale);
		if (textAsset == null || string.IsNullOrEmpty(textAsset.text)) {
			return false;
		}

		string[] lines = textAsset.text.Split('\n');
		foreach (string rawLine in lines) {
			string line = rawLine.TrimEnd('\r');
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) {
				continue;
			}

			int separator = line.IndexOf('=');
			if (separator <= 0) {
				continue;
			}

			string id = line.Substring(0, separator).Trim();
			string text = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
			_texts[id] = text;
		}

		return true;
	}

	private string _Replace(string text, Dictionary<string, string> replacements) {
		foreach (KeyValuePair<string, string> replacement in replacements) {
			if (!string.IsNullOrEmpty(replacement.Key) && text.Contains(replacement.Key)) {
				text = text.Replace(replacement.Key, replacement.Value);
			}
		}
		return text;
	}

	private void _OnChange() {
		version++;
	}
}
