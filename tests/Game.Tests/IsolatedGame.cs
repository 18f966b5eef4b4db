using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;

namespace Game.Tests
{
    // Runs a test body in this process on a fresh copy of the game: Game.dll, Stubs.dll and this test assembly are
    // loaded into a context of their own, so the game's static singletons start empty and no other test shares them.
    // The body is a static method taking the data folder; Boot/Frames below start the game and run its frames; the
    // game is quit after the body.
    public static class IsolatedGame
    {
        public static void Run(Action<string> body, string dataDir = null)
        {
            dataDir = dataDir ?? GameProcess.NewDataFolder();
            var context = new GameContext();
            Assembly tests = context.LoadFromAssemblyName(typeof(IsolatedGame).Assembly.GetName());
            MethodInfo copy = tests.GetType(body.Method.DeclaringType.FullName)
                .GetMethod(body.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                copy.Invoke(null, new object[] { dataDir });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                tests.GetType(typeof(IsolatedGame).FullName).GetMethod(nameof(Quit)).Invoke(null, null);
            }
        }

        // Ends the copy's game as a player would (Steam stand-in shut down, its loopback port freed).
        public static void Quit()
        {
            if (!Player.hasQuit)
            {
                Application.Quit();
            }
        }

        // Inside a body: starts the game on the data folder and runs frames until the title screen is reached.
        public static void Boot(string dataDir)
        {
            Player.Boot(dataDir, typeof(global::Main));
            Frames(120);
        }

        public static void Frames(int count)
        {
            Player.RunFrames(count);
        }

        private class GameContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                if (name.Name == "Game" || name.Name == "Stubs" || name.Name == typeof(IsolatedGame).Assembly.GetName().Name)
                {
                    return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
                }
                return null;
            }
        }
    }
}
