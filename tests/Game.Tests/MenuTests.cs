using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // The main menu and its items, the settings screen.
    public class MenuTests
    {
        private const string ToMainMenu = "wait 120\npress Return\nwait 120\n";

        private static int Screens(string output)
        {
            return Regex.Matches(output, "^scene: ", RegexOptions.Multiline).Count;
        }

        [Fact]
        public void MainMenuItemsReachTheirStatesAndQuitAsksFirst()
        {
            string output = GameProcess.Run(ToMainMenu +
                "press DownArrow\nwait 5\nscreen\npress UpArrow\nwait 5\n" +
                "press Return\nwait 120\npress Escape\nwait 120\n" +                    // local battle, back
                "press DownArrow\nwait 5\npress Return\nwait 120\npress Escape\nwait 120\n" + // single player, back
                "press RightArrow\nwait 5\npress Return\nwait 30\n" +                   // shop
                "press DownArrow\nwait 5\npress Return\nwait 60\npress RightArrow\nwait 30\nscreen\npress Escape\nwait 60\n" + // help, next page, back
                "press RightArrow\nwait 5\npress Return\nwait 120\npress Escape\nwait 120\n" + // settings, back
                "press DownArrow\nwait 5\npress Return\nwait 60\npress Escape\nwait 60\nscreen\n" + // quit, BACK on the confirm popup
                "press UpArrow\nwait 5\npress Return\nwait 60\nscreen\n");              // yes: the program ends before this screen

            Assert.Contains("UI Root/Container/SinglePlayer/Selected/SelectedText  \"Single Player\"", output);
            Assert.Contains("state MAIN_MENU -> PLAYER_SELECT", output);
            Assert.Contains("state MAIN_MENU -> LOCAL_SINGLE_PLAYER_SELECT", output);
            Assert.Contains("store.steampowered.com/dlc/", output); // the store page through the Steam overlay
            Assert.Matches("ModeExplanationOverviewPopup\\(Clone\\)/Container/Title  \"How to play\"", output);
            Assert.Matches("ModeExplanationItem\\(Clone\\)/Title  \"Race\"  \\(0, 0, 0\\)", output); // the second page shown
            Assert.Contains("state MAIN_MENU -> SETTINGS", output);
            Assert.Contains("state SETTINGS -> MAIN_MENU", output);
            Assert.Contains("ConfirmPopup(Clone)/Container/Background/Description  \"Do you really want to quit the game?\"", output);
            Assert.Equal(3, Screens(output));
        }

        [Fact]
        public void MusicSwitchedOffIsStillOffAfterRestart()
        {
            string data = GameProcess.NewDataFolder();
            const string toSettings = ToMainMenu + "press RightArrow\nwait 5\npress DownArrow\nwait 5\npress DownArrow\nwait 5\npress RightArrow\nwait 5\npress Return\nwait 120\n";

            string first = GameProcess.Run(toSettings + "press Return\nwait 10\nscreen\n", data);
            Assert.Contains("Setting_MUSIC/Value  \"Off\"", first);

            string second = GameProcess.Run(toSettings + "screen\n", data);
            Assert.Contains("Setting_MUSIC/Value  \"Off\"", second);
            Assert.Contains("Setting_SFX/Value  \"On\"", second);
        }
    }
}
