using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTitleAndContinueLeavesForMainMenu()
        {
            string output = GameProcess.Run("wait 120\nscreen\npress Return\nwait 120\nscreen\n");

            Assert.Contains("StateManager: state - -> START", output);
            Assert.Contains("scene: Start", output);
            Assert.Contains("UI Root/StartMessage  \"Press", output);
            Assert.Contains("StateManager: state START -> MAIN_MENU", output);
            Assert.Contains("scene: MainMenu", output);
            Assert.Contains("\"Local Battle\"", output);
        }
    }
}
