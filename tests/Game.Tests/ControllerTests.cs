using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Issue 9: the demo start, the debug auto-build mode, controllers attaching and detaching.
    public class ControllerTests
    {
        private const string ToMainMenu = "wait 120\npress Return\nwait 120\n";

        // a pad attached at the main menu, Local Battle, the pad and the keyboard join and pick their wizards
        private const string ToLocalRace = ToMainMenu +
            "pad add\nwait 90\npress Return\nwait 120\n" +
            "press Return\nwait 30\npad 1 press Action1\nwait 60\n" +        // both join
            "press Return\nwait 30\npad 1 press Action1\nwait 60\n" +        // both pick a wizard
            "press Return\nwait 120\nscreen\npress Return\nwait 120\n" +     // mode select: race, easy
            "press Return\nwait 120\n";                                      // start the race

        [Fact]
        public void DemoStartOffersOnlyDemoModesAndPlaysARace()
        {
            string output = GameProcess.Run(ToLocalRace + "screen\n", null, "--demo");

            Assert.Contains("StateManager: state MAIN_MENU -> PLAYER_SELECT", output);
            Assert.Contains("StateManager: state PLAYER_SELECT -> GAME_MODE_SELECT", output);
            Assert.Contains("ModeItem01(Clone)/Text  \"Race\"", output);
            Assert.DoesNotContain("\"Any mode\"", output);                    // the full game's mode list is not set up
            Assert.Contains("StateManager: state GAME_MODE_SELECT -> GAME", output);
            Assert.Contains("GameWorld CONTROLLER_1", output);
            Assert.Contains("GameWorld KEYBOARD", output);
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
        public void DetachingAPadDuringAMatchPausesTheGameUntilTheControllersAreSorted()
        {
            string output = GameProcess.Run(ToLocalRace + "press Return\nwait 200\n" +     // explanation put away, the race runs
                "pad 1 remove\nwait 5\nscreen\nwait 40\nscreen\nwait 120\nscreen\n");

            System.IO.File.WriteAllText("/tmp/ctl/det-out.txt", output);
            Assert.Contains("StateManager: state GAME_MODE_SELECT -> GAME", output);
            string afterDetach = output.Substring(output.IndexOf("pad 1 removed", StringComparison.Ordinal));
            string[] screens = afterDetach.Split("scene: Game").Skip(1).ToArray();
            Assert.Equal(3, screens.Length);

            // the keyboard player's falling brick: held still while the ControllerManager sorts the controllers
            // (one second), then falling again
            string[] falling = screens.Select(screen => Regex.Match(screen, @"GameWorld KEYBOARD/BrickContainer/BRICK_[A-Z]+\(Clone\)  (\([^)]*\))").Groups[1].Value).ToArray();
            Assert.NotEqual("", falling[0]);
            Assert.Equal(falling[0], falling[1]);
            Assert.NotEqual(falling[1], falling[2]);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
