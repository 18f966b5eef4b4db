using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Steamworks;
using Xunit;

namespace Game.Tests
{
    // Users, save data, player stats and level, achievements, DLC, leaderboards.
    public class UserDataTests
    {
        private const string ToHub = "wait 120\npress Return\nwait 120\npress DownArrow\nwait 5\npress Return\nwait 120\n";

        [Fact]
        public void HubChoiceAndPlayerGuidAreSavedAndReadBackAfterRestart()
        {
            string data = GameProcess.NewDataFolder();

            // first run: the second wizard is picked in the single-player hub, then TRIALS
            string first = GameProcess.Run(ToHub + "press RightArrow\nwait 60\npress Return\nwait 30\npress Return\nwait 120\n", data);
            Assert.Contains("StateManager: state LOCAL_SINGLE_PLAYER_SELECT -> SINGLE_PLAYER_LEVEL_SELECT", first);
            string guid = Regex.Match(first, "cid=([0-9a-f-]{36})").Groups[1].Value;
            Assert.NotEmpty(guid);
            Assert.Contains(Directory.GetFiles(data), file => File.ReadAllText(file).Contains(guid));

            // second run: same player GUID; the hub shows the wizard chosen before, and LEADERBOARD is reached
            string second = GameProcess.Run(ToHub + "screen\npress Return\nwait 30\npress DownArrow\nwait 5\npress Return\nwait 120\n", data);
            Assert.Contains("cid=" + guid, second);
            Assert.Contains("ItemContainer/Character02(Clone)  (0, 0, 0)", second);
            Assert.Contains("StateManager: state LOCAL_SINGLE_PLAYER_SELECT -> LEADERBOARD", second);
        }

        [Fact]
        public void PlayerLevelFollowsExperience()
        {
            var levels = new PlayerLevelManager();
            Assert.Equal(0, levels.GetLevel(499));
            Assert.Equal(1, levels.GetLevel(500));
            Assert.Equal(3, levels.GetLevel(24999));
            Assert.Equal(10, levels.GetLevel(300000));
            Assert.Equal(11, levels.GetLevel(300000 + 75000)); // past the table, one level every 75000
            Assert.Equal(1.5f, levels.GetLevelWithProgress(1500));
        }

        [Fact]
        public void AchievementOverGameStatsUnlocksOnSteam()
        {
            string data = GameProcess.NewDataFolder();
            IsolatedGame.Run(ArchitectBody, data);
            Assert.Contains("ARCHITECT", File.ReadAllText(Path.Combine(data, "steam", "stats.txt")));
        }

        private static void ArchitectBody(string data)
        {
            IsolatedGame.Boot(data);
            GameStats stats = MonoBehaviourSingleton<UserManager>.instance.currentUser.gameStats;

            // "build 20 bricks in world 2"
            stats.levelComplete.value = true;
            stats.worldId.value = 2;
            stats.brickCount.value = 19;
            IsolatedGame.Frames(5);
            bool achieved;
            SteamUserStats.GetAchievement("ARCHITECT", out achieved);
            Assert.False(achieved);

            stats.brickCount.value = 20;
            IsolatedGame.Frames(5);
            SteamUserStats.GetAchievement("ARCHITECT", out achieved);
            Assert.True(achieved);
        }

        [Fact]
        public void LeaderboardKeepsBestScoreAndShowsIt()
        {
            string data = GameProcess.NewDataFolder();
            IsolatedGame.Run(LeaderboardBody, data);

            // the leaderboard screen of a later start lists the kept score
            string output = GameProcess.Run(ToHub + "press Return\nwait 30\npress DownArrow\nwait 5\npress Return\nwait 120\nscreen\n", data);
            Assert.Contains("StateManager: state LOCAL_SINGLE_PLAYER_SELECT -> LEADERBOARD", output);
            Assert.Matches("EntryContainer/.*Score  \"500\"", output);
        }

        private static void LeaderboardBody(string data)
        {
            IsolatedGame.Boot(data);
            IUser user = MonoBehaviourSingleton<UserManager>.instance.currentUser;
            LeaderBoard board = Singleton<LeaderBoardManager>.instance.GetLeaderboard(0);

            board.RegisterScore(user, 500);
            IsolatedGame.Frames(10);
            board.RegisterScore(user, 200);
            IsolatedGame.Frames(10);

            ILeaderBoardEntry[] global = null;
            ILeaderBoardEntry own = null;
            board.globalScoresLoaded += entries => global = entries;
            board.ownScoreLoaded += entry => own = entry;
            board.GetScores(user, 10);
            board.GetOwnScore(user);
            IsolatedGame.Frames(10);

            Assert.Equal(500f, Assert.Single(global).score);
            Assert.Equal(500f, own.score);
            Assert.Equal(1, own.rank);
        }

        [Fact]
        public void DlcWizardsStayLockedUnlessOwned()
        {
            IsolatedGame.Run(DlcNotOwnedBody);
            IsolatedGame.Run(DlcOwnedBody);
        }

        private static readonly int[] BaseWizards = { 0, 1, 2, 3 };
        private static readonly int[] PackWizards = { 4, 5, 6, 7 };

        private static void DlcNotOwnedBody(string data)
        {
            IsolatedGame.Boot(data);
            Singleton<DLCManager>.instance.CheckDLC();
            Assert.Equal(BaseWizards, Singleton<CharacterManager>.instance.availableCharacters);
        }

        private static void DlcOwnedBody(string data)
        {
            UnityEngine.Player.Boot(data, typeof(global::Main));
            SteamApps.TestSetSubscribed(481360, true); // the test's own call: the pack is owned before the start checks
            IsolatedGame.Frames(120);
            List<int> wizards = Singleton<CharacterManager>.instance.availableCharacters;
            Assert.All(PackWizards, id => Assert.Contains(id, wizards));
        }
    }
}
