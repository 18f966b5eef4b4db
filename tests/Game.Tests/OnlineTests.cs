using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    // Online messages, lobby and match making, the match result.
    public class OnlineTests
    {
        // main menu -> Online Battle -> wizard -> JOIN -> mode select: Race, difficulty Normal -> lobby
        private const string ToOnlineRaceLobby =
            "wait 120\npress Return\nwait 120\npress RightArrow\nwait 10\npress Return\nwait 120\n" +
            "press Return\nwait 60\npress Return\nwait 120\npress DownArrow\nwait 30\npress Return\nwait 60\npress Return\n";

        // Lobbies live in the Steam stand-in's registry of a base port: a port of the test's own keeps other
        // game processes on this machine out of its match making.
        private static Dictionary<string, string> OwnSteam()
        {
            return new Dictionary<string, string> { ["STEAM_STANDIN_PORT"] = new Random().Next(30000, 60000).ToString() };
        }

        [Fact]
        public void GameMessagesKeepTheirValuesThroughWriterAndReader()
        {
            AudioEffectMessage audio = RoundTrip(115, new AudioEffectMessage("SFX_COUNT", 0.5f, 0.25f, 7f / 6f));
            Assert.Equal("SFX_COUNT", audio.audioName);
            Assert.Equal(0.5f, audio.volume);
            Assert.Equal(0.25f, audio.delay);
            Assert.Equal(7f / 6f, audio.pitch);

            TimestampedPlayerStringFloatMessage state = RoundTrip(101, new TimestampedPlayerStringFloatMessage(null, 42.5f, "ROOF", 1.5f));
            Assert.Equal(42.5f, state.timestamp);
            Assert.Equal("ROOF", state.stringValue);
            Assert.Equal(1.5f, state.floatValue);

            BaskStateDataMessage bask = RoundTrip(114, new BaskStateDataMessage(new[] { 12.5f, 3.25f }, new string[0], true));
            Assert.Equal(new[] { 12.5f, 3.25f }, bask.towerValues);
            Assert.Empty(bask.winningControllerIds);
            Assert.True(bask.defaultWin);
        }

        // NetworkTransformSyncer packs a brick's x (7 bits from -40) and then its y (10 bits from -20) into one value and
        // unpacks them last in, first out: an x beyond its range is clamped to it and leaves the y alone.
        [Fact]
        public void ABrickPositionOutOfRangeIsClampedWithoutSpoilingTheNextField()
        {
            var x = new FloatBitConverter(7, 9, -40);
            var y = new FloatBitConverter(10, 9, -20);
            ulong bits;
            int count;
            x.ConvertToBits(100f, 0, out bits, 0, out count);
            y.ConvertToBits(5f, bits, out bits, count, out count);
            Assert.Equal(5f, y.ConvertToFloat(bits, out bits, count, out count));
            Assert.Equal(87f, x.ConvertToFloat(bits, out bits, count, out count));
        }

        // Frames the message as a connection sends it ([size][type][payload]) and reads it back as a receiver does.
        private static T RoundTrip<T>(short msgType, T msg) where T : MessageBase, new()
        {
            var writer = new NetworkWriter();
            writer.StartMessage(msgType);
            msg.Serialize(writer);
            writer.FinishMessage();
            byte[] bytes = writer.ToArray();

            var reader = new NetworkReader(bytes);
            Assert.Equal(bytes.Length - 4, reader.ReadUInt16());
            Assert.Equal(msgType, reader.ReadInt16());
            T copy = new NetworkMessage { msgType = msgType, reader = reader }.ReadMessage<T>();
            Assert.Equal((uint)bytes.Length, reader.Position);
            return copy;
        }

        [Fact]
        public void AloneInTheLobbyNothingCountsDownAndTheSearchWidensAfterTheTimeOut()
        {
            string output = GameProcess.Run(ToOnlineRaceLobby + "wait 300\nscreen\nwait 7500\n", null, OwnSteam());

            // the search steps through the ELO ranges, then creates a match
            Assert.Contains("searching lobbies for world RACE, type NORMAL, ELO 1000000 +/- 50", output);
            Assert.Contains("searching lobbies for world RACE, type NORMAL, ELO 1000000 +/- 100", output);
            Assert.Contains("searching lobbies for world RACE, type NORMAL, ELO 1000000 +/- 200", output);
            Assert.Matches("created lobby [0-9]+ \\(RACE NORMAL, ELO 1000000\\)", output);

            // one player of the two needed: the other slots wait and no start countdown shows
            string lobby = output.Substring(output.IndexOf("scene: OnlineLobby", StringComparison.Ordinal));
            Assert.Contains("PlayerSlot2/Searching/Label  \"Waiting for players...\"", lobby);
            Assert.DoesNotContain("TimerLabel", lobby);

            // alone for 60-120 s the lobby gives up, and searches again up to any ELO
            Assert.Contains("ELO 1000000 +/- 500", output);
            Assert.Contains("ELO 1000000 (any)", output);
            Assert.True(Regex.Matches(output, "created lobby").Count >= 2);
        }

        [Fact]
        public void PlayWithFriendsOpensTheInviteDialogAndTheKeyThePromptShowsOpensItAgain()
        {
            // main menu -> Online Battle -> Play with friends -> wizard -> the first mode -> a lobby of one's own
            string output = GameProcess.Run("wait 120\npress Return\nwait 120\npress RightArrow\nwait 10\npress Return\nwait 120\n" +
                                            "press Return\nwait 60\npress DownArrow\nwait 10\npress Return\nwait 120\npress Return\nwait 120\n" +
                                            "press Return\nwait 300\nscreen\npress C\nwait 10\n", null, OwnSteam());

            // the dialog opens when the lobby is made, then again for C, the key that the prompt shows
            Assert.Contains("MenuItemYellow(Clone)/Label  \"<sprite=9> Invite a friend\"", output);
            Assert.Equal(2, Regex.Matches(output, "not shown: invite dialog for lobby").Count);
        }

        // Two games on this machine, each with its own data folder, meet through the Steam stand-in: the host joins
        // first and creates the match, the guest starts 1500 frames later and finds it. Both ready up in the lobby and
        // drop bricks from the moment the match starts (Return readies and is harmless in the match, Down drops), so
        // the script needs no knowledge of when the host starts the game. 15-60 s, depending on the machine's load.
        [Fact]
        public void TwoGamesMeetOnlineAndSeeEachOthersBricks()
        {
            // 300 frames a real second: the menus and the lobby keep to it, the match runs as fast as it can
            Dictionary<string, string> environment = OwnSteam();
            environment["UNITY_STANDIN_REALTIME"] = "5";

            string hostScript = ToOnlineRaceLobby + "wait 400\n" + ReadyAndDrop(110);
            string guestScript = "wait 1500\n" + ToOnlineRaceLobby + ReadyAndDrop(55);
            var host = System.Threading.Tasks.Task.Run(() => GameProcess.Run(hostScript, null, environment));
            var guest = System.Threading.Tasks.Task.Run(() => GameProcess.Run(guestScript, null, environment));
            string hostOutput = host.Result;
            string guestOutput = guest.Result;

            // the host found nothing and created the match; the guest found that one and joined it
            string lobby = Regex.Match(hostOutput, "created lobby ([0-9]+) \\(RACE NORMAL").Groups[1].Value;
            Assert.NotEqual("", lobby);
            Assert.Contains("SteamMatchMaker: 1 lobbies found", guestOutput);
            Assert.Contains("SteamMatchMaker: joined lobby " + lobby + " hosted by", guestOutput);

            // two players: the lobby counts down, and the host starts the game for both
            Assert.Matches("UI Root/Container/TimerLabel/O(n|ff)/Label  \"[0-9]+\"", hostOutput);   // the label blinks
            Assert.Contains("StateManager: state ONLINE_LOBBY -> GAME", hostOutput);
            Assert.Contains("StateManager: state ONLINE_LOBBY -> GAME", guestOutput);

            // each game shows the other's bricks in the other's tower (the host's world at x -17, the guest's at 17)
            Assert.Matches("\nBRICK_[A-Z]\\(Clone\\)  \\(17(\\.[0-9]+)?, ", hostOutput);
            Assert.Matches("\nBRICK_[A-Z]\\(Clone\\)  \\(-17(\\.[0-9]+)?, ", guestOutput);
        }

        // Return (ready in the lobby) and Down held (a fast drop in the match), a screen every 100 frames.
        private static string ReadyAndDrop(int times)
        {
            var script = new System.Text.StringBuilder();
            for (int i = 1; i <= times; i++)
            {
                script.Append("hold DownArrow 19\npress Return\n");
                if (i % 5 == 0) script.Append("screen\n");
            }
            return script.ToString();
        }

        [Fact]
        public void MatchResultMovesEloAndExperienceAndBothAreKept()
        {
            // two players at the starting score: the winner gains what the loser gives
            int winner = EloUtil.CalculateScore(1000000, new List<MatchResultData> { new MatchResultData(1000000, EloUtil.WIN) });
            int loser = EloUtil.CalculateScore(1000000, new List<MatchResultData> { new MatchResultData(1000000, EloUtil.LOSS) });
            Assert.Equal(1000012, winner);
            Assert.Equal(999988, loser);

            var levels = new PlayerLevelManager();
            Assert.Equal(1000, levels.GetExperienceEarned(1, 2));
            Assert.Equal(100, levels.GetExperienceEarned(2, 2));
            Assert.Equal(500, levels.GetExperienceEarned(2, 4));
            Assert.Equal(250, levels.GetExperienceEarned(3, 4));

            string data = GameProcess.NewDataFolder();
            IsolatedGame.Run(WinAndLoseBody, data);
            IsolatedGame.Run(KeptResultBody, data);
        }

        // The way the online game saves a result: the ELO board (leaderboard 1) and the player's experience.
        private static void WinAndLoseBody(string data)
        {
            IsolatedGame.Boot(data);
            IUser user = MonoBehaviourSingleton<UserManager>.instance.currentUser;
            LeaderBoard elo = Singleton<LeaderBoardManager>.instance.GetLeaderboard(1);
            PlayerStats stats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS");
            Assert.Equal(1000000, (int)elo.score);

            // a won match, then a lost one against a player at the starting score
            int score = EloUtil.CalculateScore((int)elo.score, new List<MatchResultData> { new MatchResultData(1000000, EloUtil.WIN) });
            elo.RegisterScore(user, score);
            stats.experience += Singleton<PlayerLevelManager>.instance.GetExperienceEarned(1, 2);
            Singleton<SaveDataManager>.instance.SaveUser(user);
            IsolatedGame.Frames(10);

            score = EloUtil.CalculateScore((int)elo.score, new List<MatchResultData> { new MatchResultData(1000000, EloUtil.LOSS) });
            elo.RegisterScore(user, score);
            stats.experience += Singleton<PlayerLevelManager>.instance.GetExperienceEarned(2, 2);
            Singleton<SaveDataManager>.instance.SaveUser(user);
            IsolatedGame.Frames(10);
        }

        private static void KeptResultBody(string data)
        {
            IsolatedGame.Boot(data);
            Assert.Equal(1000000, (int)Singleton<LeaderBoardManager>.instance.GetLeaderboard(1).score);
            int experience = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS").experience;
            Assert.Equal(1100, experience);
            Assert.Equal(1, Singleton<PlayerLevelManager>.instance.GetLevel(experience));
        }
    }
}
