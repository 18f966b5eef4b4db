using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    // Single player trials (level select, a level against the enemy wizard, the end popup) and the endless survival.
    public class TrialsTests
    {
        // Title, main menu, Single Player, the first wizard, Trials: the level select of the trials.
        private const string ToLevelSelect = "wait 120\npress Return\nwait 120\npress DownArrow\nwait 5\npress Return\nwait 120\n" +
                                             "press Return\nwait 60\npress Return\nwait 120\n";

        // Past the controls and the mode explanation popups shown the first time a level is played, to the first brick.
        private const string PastIntro = "press Return\nwait 120\npress Return\nwait 120\npress Return\nwait 300\n";

        private const string Levels = "UI Root/Container/LevelsAnchor/ListItemContainer/";

        private static string Drops(int count, string move = "")
        {
            string script = "";
            for (int i = 0; i < count; i++)
            {
                script += move + "hold DownArrow 60\nwait 30\n";
            }
            return script;
        }

        [Fact]
        public void LevelSelectShowsTheFirstWorldOpenAndTheNextLockedBehindItsMedalCost()
        {
            string output = GameProcess.Run(ToLevelSelect + "screen\n");

            Assert.Contains("state LOCAL_SINGLE_PLAYER_SELECT -> SINGLE_PLAYER_LEVEL_SELECT", output);
            Assert.Contains("UI Root/Container/Header/Text  \"World 1\"", output);
            Assert.Contains("UI Root/Container/MedalsText  \"0/50\"", output);
            Assert.Contains(Levels + "World_SW1/Levels/Level_SR_01/Number  \"1\"", output);
            Assert.DoesNotContain(Levels + "World_SW1/Levels/Level_SR_01/Locked", output);
            Assert.DoesNotContain(Levels + "World_SW1/Locked", output);
            Assert.Contains(Levels + "World_SW2/Locked/MedalCost  \"8\"", output);
            Assert.Contains(Levels + "World_SW2/Levels/Level_SP_05/Locked", output);
        }

        [Fact]
        public void FirstLevelWonShowsTheEndPopupGoesNextAndIsCompletedAfterRestart()
        {
            string data = GameProcess.NewDataFolder();
            // SR_01: a race to the finish line; nine bricks dropped in the middle reach it.
            string output = GameProcess.Run(ToLevelSelect + PastIntro + Drops(9) + "wait 200\nscreen\npress Return\nwait 300\nscreen\n", data);

            Assert.Contains("SINGLEPLAYER :: LEVEL_1_1 :: STARTED", output);
            Assert.Contains("SINGLEPLAYER :: LEVEL_1_1 :: WON", output);
            Assert.Contains("MenuContainer/WinPopupMenuItem(Clone)/Label  \"Next\"", output);
            Assert.Contains("MenuContainer/WinPopupMenuItem(Clone)/Label  \"Retry\"", output);
            Assert.Contains("MenuContainer/WinPopupMenuItem(Clone)/Label  \"Back to level select\"", output);
            Assert.Contains("state GAME -> RELOAD_LEVEL", output);
            Assert.Contains("ModeExplanationPopup(Clone)/Container/Title  \"Puzzle\"", output); // the next level, SP_01

            string again = GameProcess.Run(ToLevelSelect + "screen\n", data);
            Assert.Contains("UI Root/Container/MedalsText  \"1/50\"", again);
            Assert.Contains(Levels + "World_SW1/Levels/Level_SR_01/Medal", again);
            Assert.DoesNotContain(Levels + "World_SW1/Levels/Level_SP_01/Medal", again);
        }

        [Fact]
        public void PuzzleLevelLostOffersRetryAndRetryPlaysItAgain()
        {
            // SP_01, the second level: bricks pushed off the left of the floor are lost, and the trial with them.
            string output = GameProcess.Run(ToLevelSelect + "press RightArrow\nwait 10\npress Return\nwait 120\n" + PastIntro +
                                            Drops(3, "hold LeftArrow 40\n") + "wait 200\nscreen\npress Return\nwait 400\nscreen\n");

            Assert.Contains("SINGLEPLAYER :: LEVEL_1_2 :: LOST", output);
            Assert.Contains("MenuContainer/WinPopupMenuItem(Clone)/Label  \"Retry\"", output);
            Assert.DoesNotContain("WinPopupMenuItem(Clone)/Label  \"Next\"", output);
            Assert.Contains("state GAME -> RELOAD_LEVEL", output);
            Assert.Contains("state RELOAD_LEVEL -> GAME", output);
            Assert.Contains("UI HUD/Container/BaseHUD(Clone)/BricksView(Clone)/Value  \"5\"", output); // all five bricks to place again
        }

        [Fact]
        public void EndlessSurvivalPlayedToItsEndPutsTheScoreOnTheGlobalAndFriendsBoards()
        {
            const string endless = "wait 120\npress Return\nwait 120\npress DownArrow\nwait 5\npress Return\nwait 120\n" +
                                   "press Return\nwait 60\npress DownArrow\nwait 10\npress Return\nwait 120\n";
            // Bricks pushed off the left of the floor cost a heart each; the third ends the game. Then "Back to leaderboard".
            string output = GameProcess.Run(endless + "screen\n" + PastIntro + Drops(4, "hold LeftArrow 150\n") +
                                            "wait 200\nscreen\npress DownArrow\nwait 10\npress Return\nwait 200\nscreen\npress RightArrow\nwait 60\nscreen\n");

            // The empty board before the first game shows its error text.
            Assert.Contains("UI Root/Container/Leaderboard/Errors  \"Could not connect to the online service. Please check your connection and try again.\"", output);
            Assert.Contains("LEADERBOARD :: LB_S :: STARTED", output);
            Match ended = Regex.Match(output, "LEADERBOARD :: LB_S :: ENDED :: (\\d+)");
            Assert.True(ended.Success, "the endless game did not end");
            string score = ended.Groups[1].Value;
            Assert.Contains("WinPopupMenuItem(Clone)/Label  \"Back to leaderboard\"", output);
            Assert.Contains("state GAME -> LEADERBOARD", output);

            string after = output.Substring(output.IndexOf("state GAME -> LEADERBOARD"));
            int friends = after.IndexOf("Leaderboard/Title  \"Friends top 10\"");
            Assert.True(friends > 0, "the friends' board was not shown");
            string global = after.Substring(0, friends);
            Assert.Contains("Leaderboard/Title  \"Global top 10\"", global);
            Assert.Contains("Leaderboard/Errors  \"\"", global);
            Assert.Contains("EntryContainer/LeaderboardEntryPlayer(Clone)/Score  \"" + score + "\"", global);
            Assert.Contains("UI Root/Container/Best/Score  \"" + score + "\"", global);
            Assert.Contains("EntryContainer/LeaderboardEntryPlayer(Clone)/Score  \"" + score + "\"", after.Substring(friends));
        }
    }
}
