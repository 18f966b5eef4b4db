using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("ja_JP.UTF-8")] // the machine's language picks the locale; only the English texts ship
        public void StartShowsTitleAndContinueLeavesForMainMenu(string language)
        {
            var environment = new Dictionary<string, string>();
            if (language != null) environment["LANG"] = environment["LC_ALL"] = language;
            string output = GameProcess.Run("wait 120\nscreen\npress Return\nwait 120\nscreen\n", null, environment);

            Assert.Contains("StateManager: state - -> START", output);
            Assert.Contains("scene: Start", output);
            Assert.Contains("UI Root/StartMessage  \"Press", output);
            Assert.Contains("StateManager: state START -> MAIN_MENU", output);
            Assert.Contains("scene: MainMenu", output);
            Assert.Contains("\"Local Battle\"", output);
            if (language != null) Assert.Contains("LanguageManager: no texts for locale jp, using en", output);
        }
    }
}
