/*
 * Registers with the InputViewManager singleton how input hints look for each kind of device.
 * Three InputViewProfile objects are filled in: keyboard under id 0, Xbox under id 1 and
 * PlayStation under id 2. Each holds sprite numbers for prompts and string keys for control
 * explanations, HUD animators and leaderboard buttons. Controller name strings are then tied to
 * those ids, and the Xbox profile is also set as the default.
 */
using UnityEngine;

public class InitInputViewProfilesCommand : AbstractCommand 
{
    /// <summary>
    /// Sprite numbers stored in the profiles' sprite fields, grouped by device: 0 to 3 PlayStation
    /// face buttons, 4 to 7 Xbox face buttons, 8 to 18 keyboard keys.
    /// </summary>
    private const int PS_SQUARE = 0;
    private const int PS_CROSS = 1;
    private const int PS_CIRCLE = 2;
    private const int PS_TRIANGLE = 3;
    private const int XBOX_X = 4;
    private const int XBOX_Y = 5;
    private const int XBOX_A = 6;
    private const int XBOX_B = 7;
    private const int KEY_X = 8;
    private const int KEY_C = 9;
    private const int KEY_S = 10;
    private const int KEY_D = 11;
    private const int KEY_ESC = 12;
    private const int KEY_UP = 13;
    private const int KEY_LEFT = 14;
    private const int KEY_DOWN = 15;
    private const int KEY_RIGHT = 16;
    private const int KEY_SPACE = 17;
    private const int KEY_TAB = 18;

	public InitInputViewProfilesCommand() : base() 
    {
    }

	public override void Execute()
	{
        // Keyboard prompts match the keys MapKeyboardInputCommand binds: Space for continue and
        // start, Escape for back, C for invite, and Tab for both store and game info.
        InputViewProfile keyboardProfile = new InputViewProfile();
        keyboardProfile.continueSprite = KEY_SPACE;
        keyboardProfile.backSprite = KEY_ESC;
        keyboardProfile.continuePlayerSelectSprite = KEY_SPACE;
        keyboardProfile.startSprite = KEY_SPACE;
        keyboardProfile.inviteSprite = KEY_C;
        keyboardProfile.storeSprite = KEY_TAB;
        keyboardProfile.gameInfoSprite = KEY_TAB;
        // Array lengths differ between profiles: keyboard has one move entry and the controller
        // profiles two, while every nudge array has a left and a right entry.
        keyboardProfile.moveResources = new string[] { "CONTROLS_EXPLANATION_MOVE_PC" };
        keyboardProfile.rotateResources = new string[] { "CONTROLS_EXPLANATION_NUDGE_ROTATE_PC" };
        keyboardProfile.nudgeResources = new string[] { "CONTROLS_EXPLANATION_NUDGE_L_PC", "CONTROLS_EXPLANATION_NUDGE_R_PC" };
        keyboardProfile.lightMagicResources = new string[] { "CONTROLS_EXPLANATION_MAGIC_LIGHT_PC" };
        keyboardProfile.darkMagicResources = new string[] { "CONTROLS_EXPLANATION_MAGIC_DARK_PC" };
        keyboardProfile.wizardHUDLightAnimator = "WIZARD_HUD_BUTTON_LIGHT_PC";
        keyboardProfile.wizardHUDDarkAnimator = "WIZARD_HUD_BUTTON_DARK_PC";
        keyboardProfile.leaderboardNextButton = "LEADERBOARD_BUTTON_NEXT_PC";
        keyboardProfile.leaderboardPreviousButton = "LEADERBOARD_BUTTON_PREVIOUS_PC";
        Singleton<InputViewManager>.instance.RegisterInputViewProfile(0, keyboardProfile);
        // Both "Keyboard" and "None" resolve to profile 0, so the keyboard profile also covers the
        // no-controller name.
        Singleton<InputViewManager>.instance.RegisterControllerName("Keyboard", 0);
        Singleton<InputViewManager>.instance.RegisterControllerName("None", 0);

        InputViewProfile playStationProfile = new InputViewProfile();
        // Set only on the PlayStation profile; the other two leave it at its default.
        playStationProfile.switchContinueAndBack = true;
        playStationProfile.continueSprite = PS_CROSS;
        playStationProfile.backSprite = PS_CIRCLE;
        // Square serves for start and player-select continue, matching InControl's Action3, which
        // the controller mapping binds to START_GAME.
        playStationProfile.continuePlayerSelectSprite = PS_SQUARE;
        playStationProfile.startSprite = PS_SQUARE;
        // Triangle, InControl's Action4, covers invite, store and game info. The controller
        // mapping binds Action4 to INVITE, OPEN_STORE and PLAYER_OVERVIEW among others.
        playStationProfile.inviteSprite = PS_TRIANGLE;
        playStationProfile.storeSprite = PS_TRIANGLE;
        playStationProfile.gameInfoSprite = PS_TRIANGLE;
        playStationProfile.moveResources = new string[] { "CONTROLS_EXPLANATION_MOVE_PLAYSTATION_1", "CONTROLS_EXPLANATION_MOVE_PLAYSTATION_2" };
        playStationProfile.rotateResources = new string[] { "CONTROLS_EXPLANATION_NUDGE_ROTATE_PLAYSTATION" };
        playStationProfile.nudgeResources = new string[] { "CONTROLS_EXPLANATION_NUDGE_L_PLAYSTATION", "CONTROLS_EXPLANATION_NUDGE_R_PLAYSTATION" };
        playStationProfile.lightMagicResources = new string[] { "CONTROLS_EXPLANATION_MAGIC_LIGHT_PLAYSTATION" };
        playStationProfile.darkMagicResources = new string[] { "CONTROLS_EXPLANATION_MAGIC_DARK_PLAYSTATION" };
        playStationProfile.wizardHUDLightAnimator = "WIZARD_HUD_BUTTON_LIGHT_PLAYSTATION";
        playStationProfile.wizardHUDDarkAnimator = "WIZARD_HUD_BUTTON_DARK_PLAYSTATION";
        playStationProfile.leaderboardNextButton = "LEADERBOARD_BUTTON_NEXT_PLAYSTATION";
        playStationProfile.leaderboardPreviousButton = "LEADERBOARD_BUTTON_PREVIOUS_PLAYSTATION";
        Singleton<InputViewManager>.instance.RegisterInputViewProfile(2, playStationProfile);
        // Controller names are matched to profile ids as literal strings; each name points at the
        // id given here.
        Singleton<InputViewManager>.instance.RegisterControllerName("PlayStation 2 Controller", 2);
        Singleton<InputViewManager>.instance.RegisterControllerName("PlayStation 3 Controller", 2);
        Singleton<InputViewManager>.instance.RegisterControllerName("PlayStation 4 Controller", 2);

        InputViewProfile xboxOneProfile = new InputViewProfile();
        xboxOneProfile.continueSprite = XBOX_A;
        xboxOneProfile.backSprite = XBOX_B;
        xboxOneProfile.continuePlayerSelectSprite = XBOX_A;
        xboxOneProfile.startSprite = XBOX_A;
        xboxOneProfile.inviteSprite = XBOX_Y;
        xboxOneProfile.storeSprite = XBOX_Y;
        xboxOneProfile.gameInfoSprite = XBOX_Y;
        xboxOneProfile.moveResources = new string[] { "CONTROLS_EXPLANATION_MOVE_XBOX_1", "CONTROLS_EXPLANATION_MOVE_XBOX_2" };
        xboxOneProfile.rotateResources = new string[] { "CONTROLS_EXPLANATION_NUDGE_ROTATE_XBOX" };
        xboxOneProfile.nudgeResources = new string[] { "CONTROLS_EXPLANATION_NUDGE_L_XBOX", "CONTROLS_EXPLANATION_NUDGE_R_XBOX" };
        xboxOneProfile.lightMagicResources = new string[] { "CONTROLS_EXPLANATION_MAGIC_LIGHT_XBOX" };
        xboxOneProfile.darkMagicResources = new string[] { "CONTROLS_EXPLANATION_MAGIC_DARK_XBOX" };
        xboxOneProfile.wizardHUDLightAnimator = "WIZARD_HUD_BUTTON_LIGHT_XBOX";
        xboxOneProfile.wizardHUDDarkAnimator = "WIZARD_HUD_BUTTON_DARK_XBOX";
        xboxOneProfile.leaderboardNextButton = "LEADERBOARD_BUTTON_NEXT_XBOX";
        xboxOneProfile.leaderboardPreviousButton = "LEADERBOARD_BUTTON_PREVIOUS_XBOX";
        // The Xbox profile is built after the PlayStation one but registered under id 1, so ids do
        // not follow construction order.
        Singleton<InputViewManager>.instance.RegisterInputViewProfile(1, xboxOneProfile);
        Singleton<InputViewManager>.instance.RegisterControllerName("XBox 360 Controller", 1);
        Singleton<InputViewManager>.instance.RegisterControllerName("XBox One Controller", 1);

        // The same Xbox profile object is registered both under id 1 and as the default.
        Singleton<InputViewManager>.instance.RegisterDefaultProfile(xboxOneProfile);

        // Called last, after every profile, controller name and the default are registered.
        Singleton<InputViewManager>.instance.Init();

        _CommandDone(SUCCESS);
    }
}
