using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // Local multiplayer from the program's start, the keyboard and one pad as the two players: a match of
    // each mode played to its end, the end popup's choices, the pause menu.
    public class LocalMatchTests
    {
        // the title, a pad attached at the main menu, Local Battle; both join and pick a wizard; the mode select opens
        private const string ToModeSelect =
            "wait 120\npress Return\nwait 120\npad add\nwait 90\npress Return\nwait 120\n" +
            "press Return\nwait 30\npad 1 press Action1\nwait 60\n" +
            "press Return\nwait 30\npad 1 press Action1\nwait 60\n" +
            "press Return\nwait 120\n";

        // picks a mode (DownArrow steps Race -> Survival -> Puzzle) at easy, starts it and puts the controls and the
        // mode explanation away: the match runs
        private static string PlayMode(int modeIndex)
        {
            return string.Concat(Enumerable.Repeat("press DownArrow\nwait 20\n", modeIndex)) +
                "press Return\nwait 60\npress Return\nwait 120\n" +
                "press Return\nwait 120\npress Return\nwait 200\nscreen\n";
        }

        [Fact]
        public void RaceEndsWithTheWinnersRoofAndRematchStartsANewMatch()
        {
            // the keyboard drops its bricks fast, the pad lets them fall at the normal speed
            string output = GameProcess.Run(ToModeSelect + PlayMode(0) +
                "hold DownArrow 800\nwait 400\nscreen\nwait 900\nscreen\n" +
                "press Return\nwait 100\nscreen\n");

            Assert.Contains("StateManager: state GAME_MODE_SELECT -> GAME", output);
            Assert.Contains("LOCAL_MULTIPLAYER :: RACE_EASY :: 2", output);
            Assert.DoesNotContain("Exception", output);
            string[] screens = Screens(output);
            Assert.Equal(4, screens.Length);

            // the HUD: both towers start level (both first), then the keyboard's tower leads the race
            Assert.Equal("1ST", Rank(screens[0], "KEYBOARD"));
            Assert.Equal("1ST", Rank(screens[0], "CONTROLLER_1"));
            Assert.Equal("1ST", Rank(screens[1], "KEYBOARD"));
            Assert.Equal("2ND", Rank(screens[1], "CONTROLLER_1"));
            Assert.True(Bricks(screens[1], "KEYBOARD") > Bricks(screens[1], "CONTROLLER_1") + 5);

            // the keyboard crossed the finish line: its roof, the spotlight on its tower, the end popup
            string end = screens[2];
            Assert.Matches(@"GameWorld KEYBOARD/BrickContainer/ROOF_\d+\(Clone\)  ", end);
            Assert.DoesNotMatch(@"GameWorld CONTROLLER_1/BrickContainer/ROOF_", end);
            Assert.Equal(new[] { WorldX(end, "KEYBOARD") }, WinnerSpotlights(end));
            Assert.Equal(new[] { "Rematch", "Choose another mode", "Back to main menu" }, EndPopupItems(end));

            // Rematch (selected first): the same race is built anew
            Assert.Contains("StateManager: state GAME -> RELOAD_LEVEL\nStateManager: state RELOAD_LEVEL -> GAME", output);
            string rematch = screens[3];
            Assert.Equal(1, Bricks(rematch, "KEYBOARD"));
            Assert.Equal(1, Bricks(rematch, "CONTROLLER_1"));
            Assert.DoesNotContain("WinGamePopup", rematch);
            Assert.DoesNotMatch(@"/BrickContainer/ROOF_", rematch);
        }

        [Fact]
        public void SurvivalPlayerWhoDropsBricksOutOfTheWorldLosesAndModeSelectIsOffered()
        {
            // the keyboard steers each brick past its tower's edge and drops it; the pad stacks
            string drops = string.Concat(Enumerable.Repeat(
                "hold LeftArrow 120\nwait 5\nhold DownArrow 60\npad 1 hold DPadDown 60\nwait 60\n", 4));
            string output = GameProcess.Run(ToModeSelect + PlayMode(1) + drops + "wait 300\nscreen\n" +
                "press DownArrow\nwait 10\npress Return\nwait 200\nscreen\n");

            Assert.DoesNotContain("Exception", output);
            string[] screens = Screens(output);
            Assert.Equal(3, screens.Length);

            // the HUD's bricks left count down from the mode's 33 (one is falling) as bricks are used
            Assert.Equal(new[] { "32", "32" }, BricksLeft(screens[0]));
            string end = screens[1];
            Assert.All(BricksLeft(end), value => Assert.True(int.Parse(value) < 32, value));

            // the keyboard ran out of lives: the pad's wizard is the last one standing
            Assert.Matches(@"GameWorld CONTROLLER_1/BrickContainer/ROOF_\d+\(Clone\)  ", end);
            Assert.DoesNotMatch(@"GameWorld KEYBOARD/BrickContainer/ROOF_", end);
            Assert.Equal(0, Bricks(end, "KEYBOARD"));
            Assert.Equal(new[] { WorldX(end, "CONTROLLER_1") }, WinnerSpotlights(end));
            Assert.Equal(new[] { "Rematch", "Choose another mode", "Back to main menu" }, EndPopupItems(end));

            // "Choose another mode"
            Assert.Equal("StateManager: state GAME -> GAME_MODE_SELECT", Transitions(output).Last());
            Assert.StartsWith("ModeSelect\n", screens[2]);
        }

        [Fact]
        public void PuzzleEndsWhenBothTowersReachTheLaserAndMainMenuIsOffered()
        {
            string output = GameProcess.Run(ToModeSelect + PlayMode(2) +
                "hold DownArrow 700\npad 1 hold DPadDown 700\nwait 900\nscreen\n" +
                "press DownArrow\nwait 10\npress DownArrow\nwait 10\npress Return\nwait 200\nscreen\n");

            Assert.DoesNotContain("Exception", output);
            string[] screens = Screens(output);
            Assert.Equal(3, screens.Length);
            Assert.Contains("GameWorld KEYBOARD/FloorPuzzle(Clone)  ", screens[0]);

            // the same bricks dropped the same way: the brick that crossed the laser is gone, the towers hold as
            // many bricks each, so both wizards win
            string end = screens[1];
            int bricks = Bricks(end, "KEYBOARD");
            Assert.True(bricks >= 3, "bricks below the laser: " + bricks);
            Assert.Equal(bricks, Bricks(end, "CONTROLLER_1"));
            Assert.Equal(new[] { WorldX(end, "CONTROLLER_1"), WorldX(end, "KEYBOARD") }, WinnerSpotlights(end).OrderBy(x => x));
            Assert.Equal(new[] { "Rematch", "Choose another mode", "Back to main menu" }, EndPopupItems(end));

            // "Back to main menu"
            Assert.Equal("StateManager: state GAME -> MAIN_MENU", Transitions(output).Last());
            Assert.StartsWith("MainMenu\n", screens[2]);
        }

        [Fact]
        public void PauseMenuResumesRetriesAndQuitsToTheModeSelect()
        {
            string drop = "hold DownArrow 40\npad 1 hold DPadDown 40\nwait 60\n";
            string output = GameProcess.Run(ToModeSelect + PlayMode(1) + drop + drop +
                "press Escape\nwait 30\nscreen\nwait 60\nscreen\npress Return\nwait 30\nscreen\n" +   // pause, resume
                drop + "press Escape\nwait 30\npress DownArrow\nwait 10\npress Return\nwait 200\nscreen\n" +   // retry
                "press Escape\nwait 30\npress DownArrow\nwait 10\npress DownArrow\nwait 10\npress Return\nwait 200\nscreen\n");  // quit

            Assert.DoesNotContain("Exception", output);
            string[] screens = Screens(output);
            Assert.Equal(6, screens.Length);

            // paused: the menu is up and the falling brick hangs still; resumed: the menu is gone and the brick falls
            Assert.Equal(new[] { "Resume", "Retry", "Quit" }, PauseItems(screens[1]));
            Assert.Equal(FallingBrick(screens[1]), FallingBrick(screens[2]));
            Assert.Empty(PauseItems(screens[3]));
            Assert.NotEqual(FallingBrick(screens[2]), FallingBrick(screens[3]));
            Assert.Equal(new[] { "30", "30" }, BricksLeft(screens[3]));

            // Retry: the match starts again from its first brick
            string[] transitions = Transitions(output);
            Assert.Equal(new[] { "StateManager: state GAME -> RELOAD_LEVEL", "StateManager: state RELOAD_LEVEL -> GAME", "StateManager: state GAME -> GAME_MODE_SELECT" },
                transitions.Skip(transitions.Length - 3));
            Assert.Equal(1, Bricks(screens[4], "KEYBOARD"));
            Assert.Equal(new[] { "32", "32" }, BricksLeft(screens[4]));

            // Quit: back to the mode select
            Assert.StartsWith("ModeSelect\n", screens[5]);
        }

        // ---- reading the screen -------------------------------------------------------------------

        // the Game and menu screens printed by `screen`, each starting with the scene's name
        private static string[] Screens(string output)
        {
            return output.Split("\nscene: ").Skip(1).ToArray();
        }

        private static string[] Transitions(string output)
        {
            return Regex.Matches(output, @"StateManager: state \S+ -> \S+").Select(m => m.Value).ToArray();
        }

        // the bricks of a player's tower (the falling one included)
        private static int Bricks(string screen, string player)
        {
            return Regex.Matches(screen, "^GameWorld " + player + @"/BrickContainer/BRICK_[A-Z]+\(Clone\)  \(", RegexOptions.Multiline).Count;
        }

        // the newest brick of the keyboard's tower with its position
        private static string FallingBrick(string screen)
        {
            return Regex.Matches(screen, @"^GameWorld KEYBOARD/BrickContainer/(BRICK_[A-Z]+\(Clone\)  \([^)]*\))", RegexOptions.Multiline).Last().Groups[1].Value;
        }

        // the rank label under the player's wizard, e.g. "1ST"
        private static string Rank(string screen, string player)
        {
            string prefix = "^GameWorld " + player + @"/WizardContainer/BottomHUDContainer/Rank\(Clone\)/";
            return Regex.Match(screen, prefix + "LabelNumber  \"([^\"]*)\"", RegexOptions.Multiline).Groups[1].Value +
                Regex.Match(screen, prefix + "LabelText  \"([^\"]*)\"", RegexOptions.Multiline).Groups[1].Value;
        }

        private static string[] BricksLeft(string screen)
        {
            return Regex.Matches(screen, @"^UI HUD/Container/\w+\(Clone\)/BricksView\(Clone\)/Value  ""(\d+)""", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value).ToArray();
        }

        private static string WorldX(string screen, string player)
        {
            return Regex.Match(screen, "^GameWorld " + player + @"  \(([-\d.]+),", RegexOptions.Multiline).Groups[1].Value;
        }

        private static string[] WinnerSpotlights(string screen)
        {
            return Regex.Matches(screen, @"^WinnerHighlightBackgroundContainer/Background/SpotlightWinner\w+\(Clone\)  \(([-\d.]+),", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value).ToArray();
        }

        private static string[] EndPopupItems(string screen)
        {
            return Regex.Matches(screen, @"^Main/Popup UI/WinGamePopup\(Clone\)/.*/Label  ""([^""]*)""", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value).ToArray();
        }

        private static string[] PauseItems(string screen)
        {
            return Regex.Matches(screen, @"^Main/Popup UI/PausePopup\(Clone\)/Container/MenuContainer/.*/Label  ""([^""]*)""", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value).ToArray();
        }
    }
}
