using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Starts the built game as a new user would: `dotnet Game.dll --data DIR` with an input script on standard input.
    public static class GameProcess
    {
        public static string NewDataFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tt-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Run(string script, string dataDir = null, params string[] extraArgs)
        {
            return Run(script, dataDir, null, extraArgs);
        }

        // The same with environment settings for the game (e.g. the Steam stand-in's port, real-time pacing).
        public static string Run(string script, string dataDir, System.Collections.Generic.IDictionary<string, string> environment, params string[] extraArgs)
        {
            dataDir = dataDir ?? NewDataFolder();
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
            info.ArgumentList.Add("--data");
            info.ArgumentList.Add(dataDir);
            foreach (string arg in extraArgs) info.ArgumentList.Add(arg);
            if (environment != null)
            {
                foreach (var setting in environment) info.Environment[setting.Key] = setting.Value;
            }
            using (Process process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(script.Replace("\r", ""));
                process.StandardInput.Close();
                if (!process.WaitForExit(120000))
                {
                    process.Kill(true);
                    throw new TimeoutException("the game did not end: " + output.Result);
                }
                return output.Result + error.Result;
            }
        }
    }
}
