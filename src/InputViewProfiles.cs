/*
 * Holds the sprite indices and resource names that describe one controller layout's buttons, and
 * turns the sprite indices into the token-to-sprite text replacements that InputViewManager
 * registers with LanguageManager.
 */
using System.Collections.Generic;

public class InputViewProfile {
  public const int KEYBOARD = 0;
  public const int XBOX = 1;
  public const int PLAYSTATION = 2;
  public const int DEFAULT = KEYBOARD;

  public int continueSprite;
  public int backSprite;
  public int continuePlayerSelectSprite;
  public int startSprite;
  public int inviteSprite;
  public int storeSprite;
  public int gameInfoSprite;
  public bool switchContinueAndBack;

  public string wizardHUDLightAnimator;
  public string wizardHUDDarkAnimator;

  public string leaderboardPreviousButton;
  public string leaderboardNextButton;

  public string[] moveResources = new string[]{};
  public string[] rotateResources = new string[]{};
  public string[] nudgeResources = new string[]{};
  public string[] lightMagicResources = new string[]{};
  public string[] darkMagicResources = new string[]{};

  /// <summary>
  /// Builds a new dictionary on each call that maps bracketed tokens to sprite tags; for example,
  /// continueSprite 3 gives "[continue]" mapped to "&lt;sprite=3&gt;".
  /// </summary>
  public Dictionary<string, string> GetTextReplacements() {
    Dictionary<string, string> replacements = new Dictionary<string, string>();

    // The two tokens are swapped only when the flag is set and the current language is "jp". With
    // continueSprite 3 and backSprite 5, "[continue]" becomes "<sprite=5>" and "[back]" becomes
    // "<sprite=3>".
    if(switchContinueAndBack && Singleton<LanguageManager>.instance.currentLanguage == "jp") {
      replacements.Add("[continue]", "<sprite=" + backSprite + ">");
      replacements.Add("[back]", "<sprite=" + continueSprite + ">");
    }else {
      replacements.Add("[continue]", "<sprite=" + continueSprite + ">");
      replacements.Add("[back]", "<sprite=" + backSprite + ">");
    }

    replacements.Add("[continuePlayerSelect]", "<sprite=" + continuePlayerSelectSprite + ">");
    replacements.Add("[start]", "<sprite=" + startSprite + ">");
    replacements.Add("[invite]", "<sprite=" + inviteSprite + ">");
    replacements.Add("[store]", "<sprite=" + storeSprite + ">");
    replacements.Add("[gameInfo]", "<sprite=" + gameInfoSprite + ">");

    return replacements;
  }
}
