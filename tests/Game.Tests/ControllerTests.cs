using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The demo start, the debug auto-build mode, controllers attaching and detaching.
    public class ControllerTests
    {
        private const string ToMainMenu = "wait 120\npress Return\nwait 120\n";

        // a pad attached at the main menu, Local Battle, the pad and the keyboard join and pick their wizards
        private const string ToLocalRace = ToMainMenu +
            "pad add\nwait 90\npress Return\nwait 120\nscreen\n" +
            "press Return\nwait 30\npad 1 press Action1\nwait 60\n" +        // both join
            "press Return\nwait 30\npad 1 press Action1\nwait 60\n" +        // both pick a wizard
            "press Return\nwait 120\nscreen\npress Return\nwait 120\n" +     // mode select: race, easy
            "press Return\nwait 120\n";                                      // start the race

        [Fact]
        public void DemoStartPlaysALocalRace()
        {
            string output = GameProcess.Run(ToLocalRace + "press Return\nwait 120\npress Return\nwait 200\nscreen\n", null, "--demo");

            Assert.Contains("StateManager: state PLAYER_SELECT -> GAME_MODE_SELECT", output);
            Assert.Contains("ModeItem01(Clone)/Text  \"Race\"", output);
            Assert.Contains("StateManager: state GAME_MODE_SELECT -> GAME", output);
            Assert.Matches(@"GameWorld CONTROLLER_1/BrickContainer/BRICK_[A-Z]+\(Clone\)  ", output);  // both towers get bricks
            Assert.Matches(@"GameWorld KEYBOARD/BrickContainer/BRICK_[A-Z]+\(Clone\)  ", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AutoBuildIsADebugModeThatBuildsATowerByItself()
        {
            IsolatedGame.Run(AutoBuildBody);
        }

        private static void AutoBuildBody(string data)
        {
            IsolatedGame.Boot(data);
            Player.Execute("press Return");
            IsolatedGame.Frames(120);

            // switched off, as shipped: P does nothing at the main menu
            Player.Execute("press P");
            IsolatedGame.Frames(60);
            Assert.Equal("MAIN_MENU", Singleton<StateManager>.instance.currentState);

            Settings.debug.enableAutoBuild = true;
            Player.Execute("press P");
            IsolatedGame.Frames(120);
            Assert.Equal("GAME", Singleton<StateManager>.instance.currentState);
            int early = PlacedBricks();
            IsolatedGame.Frames(200);                                          // no input: the AI drops and places the bricks
            int later = PlacedBricks();
            Assert.True(early >= 1 && later >= early + 3, "bricks in the tower: " + early + " then " + later);
        }

        private static int PlacedBricks()
        {
            // each brick of the tower as the screen lists it: ".../BrickContainer/BRICK_X(Clone)  (x, y, z)"
            return Regex.Matches(Player.ScreenText(), @"/BrickContainer/BRICK_[A-Z]+\(Clone\)  \(").Count;
        }

        [Fact]
        public void DetachingAPlayersPadDuringAMatchPausesTheGameUntilTheDisconnectPopupIsClosed()
        {
            string output = GameProcess.Run(ToLocalRace + "press Return\nwait 120\npress Return\nwait 200\n" + // controls and mode explanations put away: the race runs
                "pad 1 remove\nwait 5\nscreen\nwait 120\nscreen\npress Return\nwait 60\nscreen\n");

            // button prompts follow the device of each slot: the pad's A button, the keyboard's Return
            Assert.Contains("PlayerSlot1/JoinLabel/Text  \"Press <sprite=6> to join\"", output);
            Assert.Contains("PlayerSlot2/JoinLabel/Text  \"Press <sprite=17> to join\"", output);
            Assert.Contains("StateManager: state GAME_MODE_SELECT -> GAME", output);
            string afterDetach = output.Substring(output.IndexOf("pad 1 removed", StringComparison.Ordinal));
            string[] screens = afterDetach.Split("scene: Game").Skip(1).ToArray();
            Assert.Equal(3, screens.Length);

            // the pad of a player in the match: the disconnect popup, the game held still until OK (Return) closes it
            Assert.Contains("Description  \"The controller XBox 360 Controller was disconnected. Please reconnect it.\"", screens[1]);
            Assert.DoesNotContain("MessagePopup", screens[2]);
            string[] falling = screens.Select(screen => Regex.Matches(screen, @"GameWorld KEYBOARD/BrickContainer/BRICK_[A-Z]+\(Clone\)  (\([^)]*\))").LastOrDefault()?.Groups[1].Value ?? "").ToArray();
            Assert.NotEqual("", falling[0]);
            Assert.Equal(falling[0], falling[1]);
            Assert.NotEqual(falling[1], falling[2]);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
