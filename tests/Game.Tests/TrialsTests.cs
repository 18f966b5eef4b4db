using Xunit;

namespace Game.Tests
{
    // Issue 6: single player trials (level select, a level against the enemy wizard, the end popup) and the endless survival.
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
    }
}
