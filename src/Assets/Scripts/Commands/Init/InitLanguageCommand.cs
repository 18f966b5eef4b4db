/*
 * Picks a locale from a debug override or the system language and loads it into the
 * LanguageManager singleton. It then builds and registers global placeholder replacements, mapping
 * bracketed tags to font sprite tags and to a per-language word for [controller].
 */
using System.Collections.Generic;
using UnityEngine;

public class InitLanguageCommand : AbstractCommand {
	static Dictionary<string, int> STEAM_LANGUAGE_DICTIONARY;

	public InitLanguageCommand () : base () {
	}

	override public void Execute () {
		string localeCode = "en";
		string languageCode = "en_US";
		Dictionary<string, string> globalReplacements = new Dictionary<string, string> ();

		// A forced locale wins unless it is empty or the string "False", but languageCode keeps
		// its en_US default, so [controller] then gets the English word whatever locale is forced.
		if ( !string.IsNullOrEmpty ( Settings.debug.forcedLocale ) && Settings.debug.forcedLocale != "False" ) {
			localeCode = Settings.debug.forcedLocale;
		} else {
			switch ( Application.systemLanguage ) {
				case SystemLanguage.German:
					localeCode = "de";
					languageCode = "de_DE";
					break;
				case SystemLanguage.French:
					localeCode = "fr";
					languageCode = "fr_FR";
					break;
				case SystemLanguage.Italian:
					localeCode = "it";
					languageCode = "it_IT";
					break;
				// Locale and language codes differ here: jp is used for loading, ja_JP for the
				// replacement switch below.
				case SystemLanguage.Japanese:
					localeCode = "jp";
					languageCode = "ja_JP";
					break;
				case SystemLanguage.Russian:
					localeCode = "ru";
					languageCode = "ru_RU";
					break;
				case SystemLanguage.Dutch:
					localeCode = "nl";
					languageCode = "nl_NL";
					break;
				case SystemLanguage.Spanish:
					localeCode = "es";
					languageCode = "es_ES";
					break;
				case SystemLanguage.Portuguese:
					localeCode = "pt";
					languageCode = "pt_BR";
					break;
				default: // this handles the English case
					localeCode = "en";
					languageCode = "en_US";
					break;
			}
		}

		Singleton<LanguageManager>.instance.LoadLanguage ( localeCode );

		// This checks the language actually loaded rather than localeCode; for Japanese the
		// continue and back sprites swap indices 1 and 2.
		if ( Singleton<LanguageManager>.instance.currentLanguage != "jp" ) {
			// this is hardcoded here as they are used very often, on almost every UI screen
			// this img is a custom font asset
			globalReplacements.Add ( "[continue]", "<sprite=1>" );
			globalReplacements.Add ( "[back]", "<sprite=2>" );
		} else {
			// this img is a custom font asset
			globalReplacements.Add ( "[continue]", "<sprite=2>" );
			globalReplacements.Add ( "[back]", "<sprite=1>" );
		}

		globalReplacements.Add ( "[start]", "<sprite=0>" );
		globalReplacements.Add ( "[invite]", "<sprite=3>" );
		globalReplacements.Add ( "[store]", "<sprite=3>" );

		// This is hardcoded per language.
		switch ( languageCode ) {
			case "de_DE":
				globalReplacements.Add ( "[controller]", "Controller" );
				break;
			case "en_US":
				globalReplacements.Add ( "[controller]", "Controller" );
				break;
			case "es_ES":
				globalReplacements.Add ( "[controller]", "mando" );
				break;
			case "es_419":
				globalReplacements.Add ( "[controller]", "control" );
				break;
			case "fr_FR":
				globalReplacements.Add ( "[controller]", "manette de jeu" );
				break;
			case "fr_CA":
				globalReplacements.Add ( "[controller]", "manette" );
				break;
			case "it_IT":
				globalReplacements.Add ( "[controller]", "Controller" );
				break;
			case "ja_JP":
				globalReplacements.Add ( "[controller]", "コントローラー" );
				break;
			case "nl_NL":
				globalReplacements.Add ( "[controller]", "controller" );
				break;
			case "pt_BR":
				globalReplacements.Add ( "[controller]", "controle" );
				break;
			case "pt_PT":
				globalReplacements.Add ( "[controller]", "comando" );
				break;
			case "ru_RU":
				globalReplacements.Add ( "[controller]", "контроллера" );
				break;
		}

		// Dictionary.Add throws on a repeated key, so each placeholder is added at most once along
		// any path through the code above.
		Singleton<LanguageManager>.instance.RegisterGlobalReplacements ( globalReplacements );

		_CommandDone ( SUCCESS, null );
	}
}
