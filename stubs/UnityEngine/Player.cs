// Stand-in for the Unity player (the host): boots the start scene, runs fixed 1/60 s frames, reads host commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Player
    {
        public static string[] args = new string[0];

        public static event Action frameStart;
        public static event Action<float> physicsStep;
        public static event Action tweenUpdate;
        public static event Action afterBoot;

        static readonly Dictionary<string, Action<string[]>> s_Commands = new Dictionary<string, Action<string[]>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<KeyCode, int> s_KeyFrames = new Dictionary<KeyCode, int>();   // frames each key stays held
        static HashSet<KeyCode> s_LastHeld = new HashSet<KeyCode>();
        static int s_RequestedFrames;
        static bool s_QuitRequested;
        static bool s_QuitDone;
        static int s_ExitCode;
        internal static bool s_Booting;

        public static bool hasQuit { get { return s_QuitRequested || s_QuitDone; } }

        // ---- hooks --------------------------------------------------------------------------------
        public static void RegisterCommand(string verb, Action<string[]> handler)
        {
            if (string.IsNullOrWhiteSpace(verb)) return;
            if (handler == null) s_Commands.Remove(verb.Trim());
            else s_Commands[verb.Trim()] = handler;
        }

        // Asks the host to run at least n more frames before it quits at the end of input
        // (host input uses it; other stand-ins may too).
        public static void RequestFrames(int n)
        {
            if (n > s_RequestedFrames) s_RequestedFrames = n;
        }

        // ---- program ------------------------------------------------------------------------------
        public static int Run(string[] args, Type startClass)
        {
            string dataDir = "data";
            List<string> rest = new List<string>();
            for (int i = 0; i < (args ?? new string[0]).Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) { dataDir = args[++i]; continue; }
                if (args[i].StartsWith("--data=")) { dataDir = args[i].Substring("--data=".Length); continue; }
                rest.Add(args[i]);
            }
            try
            {
                Boot(dataDir, startClass, rest.ToArray());
                string line;
                while (!hasQuit && (line = Console.In.ReadLine()) != null)
                    if (!Execute(line)) break;
                if (!hasQuit)
                {
                    RunFrames(s_RequestedFrames);
                    RequestQuit(0);
                }
                if (!s_QuitDone) DoQuit();
                Console.Out.Flush();
                return s_ExitCode;
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("Fatal: " + e);
                Console.Out.Flush();
                return 1;
            }
        }

        public static void Boot(string dataDir, Type startClass, string[] args = null)
        {
            s_Booting = true;
            try
            {
                Player.args = args ?? new string[0];
                Animator.ResetEvents();
                frameStart = null;
                physicsStep = null;
                tweenUpdate = null;
                afterBoot = null;
                s_Commands.Clear();
                s_KeyFrames.Clear();
                s_LastHeld = new HashSet<KeyCode>();
                s_RequestedFrames = 0;
                s_QuitRequested = false;
                s_QuitDone = false;
                s_ExitCode = 0;

                Engine.Reset();
                Time.Reset();
                Input.Reset();
                Random.Reset();
                Screen.Reset();
                Cursor.Reset();
                LayerMask.Reset();
                Application.Reset(dataDir);
                PlayerPrefs.Reset();
                Resources.Reset();
                SceneManagement.SceneManager.Reset();
                Camera.ResetAll();
                AudioListener.ResetAll();
                Shader.ResetAll();
                GUI.ResetAll();
                WWW.ResetAll();
                EventSystems.EventSystem.ResetAll();
                UI.Selectable.allSelectables.Clear();
                if (startClass != null) Engine.GameAssembly = startClass.Assembly;

                InstallHooks();
                Action ab = afterBoot;
                if (ab != null)
                    foreach (Action a in ab.GetInvocationList())
                    {
                        try { a(); }
                        catch (Exception e) { Debug.LogException(e); }
                    }

                SceneManagement.SceneManager.LoadNow("Main", SceneManagement.LoadSceneMode.Single, false);

                if (startClass != null)
                {
                    if (!typeof(Component).IsAssignableFrom(startClass))
                        Debug.LogError("Player.Boot: start class " + startClass.FullName + " is not a component");
                    else
                    {
                        bool found = false;
                        foreach (Object o in Engine.EnumerateLiveObjects(startClass, false)) { found = true; break; }
                        if (!found) new GameObject("Main").AddComponent(startClass);
                    }
                }
            }
            finally { s_Booting = false; }
            if (s_QuitRequested) DoQuit();
        }

        // Calls `static void Install()` of every type in this assembly whose name ends in PlayerHook.
        static void InstallHooks()
        {
            Type[] types;
            try { types = typeof(Player).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }
            List<Type> hooks = new List<Type>();
            foreach (Type t in types)
                if (t != null && t.Name.EndsWith("PlayerHook", StringComparison.Ordinal)) hooks.Add(t);
            hooks.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));
            foreach (Type t in hooks)
            {
                MethodInfo m = t.GetMethod("Install", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- frames -------------------------------------------------------------------------------
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !hasQuit; i++) RunFrame();
            if (s_QuitRequested && !s_QuitDone) DoQuit();
        }

        // Real-time pacing for runs that must share time with other processes (two games meeting online): the
        // environment setting UNITY_STANDIN_REALTIME=1 keeps 60 frames to a real second (2 = twice as fast, and so on);
        // off by default.
        static readonly double s_RealtimeSpeed = ReadRealtimeSpeed();
        static System.Diagnostics.Stopwatch s_PaceClock;
        static long s_PacedFrames;

        static double ReadRealtimeSpeed()
        {
            double speed;
            string setting = Environment.GetEnvironmentVariable("UNITY_STANDIN_REALTIME");
            return double.TryParse(setting, NumberStyles.Float, CultureInfo.InvariantCulture, out speed) && speed > 0 ? speed : 0;
        }

        static void PaceFrame()
        {
            if (s_PaceClock == null) s_PaceClock = System.Diagnostics.Stopwatch.StartNew();
            long ahead = (long)(++s_PacedFrames * 1000 / (60 * s_RealtimeSpeed)) - s_PaceClock.ElapsedMilliseconds;
            if (ahead > 0) System.Threading.Thread.Sleep((int)ahead);
            // slow frames are not made up by a burst of fast ones (the game's own timers would run out in no real time)
            else if (ahead < -50) { s_PacedFrames = 0; s_PaceClock.Restart(); }
        }

        static void RunFrame()
        {
            if (s_RealtimeSpeed > 0) PaceFrame();
            Engine.BeginFrame();
            if (s_RequestedFrames > 0) s_RequestedFrames--;
            // scene loads asked for between frames (boot, tests) happen as the frame starts; those asked for
            // during a frame happen at its end - either way the scene is there from the next frame on.
            SceneManagement.SceneManager.ProcessPending();

            // keyboard input
            HashSet<KeyCode> held = new HashSet<KeyCode>();
            foreach (KeyCode k in new List<KeyCode>(s_KeyFrames.Keys))
            {
                held.Add(k);
                if (--s_KeyFrames[k] <= 0) s_KeyFrames.Remove(k);
            }
            Input.SetFrameKeys(held);
            s_LastHeld = held;

            Fire(frameStart);
            Engine.RunStarts();
            Action<float> ps = physicsStep;
            Engine.RunFixedSteps(ps);
            Engine.RunUpdates();
            Animator.FireEvents();
            Coroutines.Run(false);
            Engine.RunInvokes();
            Fire(tweenUpdate);
            Engine.RunLateUpdates();
            Canvas.RaiseWillRender();
            Engine.EndFrame();
            SceneManagement.SceneManager.ProcessPending();
        }

        static void Fire(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
            {
                try { d(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // ---- quitting -----------------------------------------------------------------------------
        internal static void RequestQuit(int exitCode)
        {
            if (s_QuitDone) return;
            s_ExitCode = exitCode;
            s_QuitRequested = true;
            if (!Engine.InFrame && !s_Booting) DoQuit();
        }

        static void DoQuit()
        {
            if (s_QuitDone) return;
            if (!Application.AskQuit()) { s_QuitRequested = false; return; }
            s_QuitDone = true;
            s_QuitRequested = true;
            try { Application.RaiseQuitting(); }
            catch (Exception e) { Debug.LogException(e); }
            Engine.Shutdown();
            Console.Out.Flush();
        }

        // ---- host commands ------------------------------------------------------------------------
        public static bool Execute(string line)
        {
            if (hasQuit) return false;
            if (line == null) return true;
            string trimmed = line.Trim();
            if (trimmed.Length == 0 || trimmed.StartsWith("#")) return true;
            string[] parts = trimmed.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts[0].ToLowerInvariant();
            string[] rest = new string[parts.Length - 1];
            Array.Copy(parts, 1, rest, 0, rest.Length);
            try
            {
                switch (verb)
                {
                    case "wait":
                        {
                            int n = 1;
                            if (rest.Length > 0 && !int.TryParse(rest[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                            {
                                Console.Out.WriteLine("wait: not a number of frames: " + rest[0]);
                                return true;
                            }
                            RunFrames(Math.Max(0, n));
                            break;
                        }
                    case "press":
                    case "hold":
                        {
                            if (rest.Length < (verb == "hold" ? 2 : 1))
                            {
                                Console.Out.WriteLine(verb == "hold" ? "usage: hold KEY FRAMES" : "usage: press KEY");
                                return true;
                            }
                            int frames = 1;
                            string keyName = verb == "press" ? string.Join(" ", rest) : string.Join(" ", rest, 0, rest.Length - 1);
                            if (verb == "hold" && !int.TryParse(rest[rest.Length - 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out frames))
                            {
                                Console.Out.WriteLine("hold: not a number of frames: " + rest[rest.Length - 1]);
                                return true;
                            }
                            KeyCode key;
                            if (!Input.TryParseKey(keyName, out key))
                            {
                                Console.Out.WriteLine("unknown key: " + keyName);
                                return true;
                            }
                            ScheduleKey(key, Math.Max(1, frames));
                            break;
                        }
                    case "screen":
                        Console.Out.Write(ScreenText());
                        Console.Out.Flush();
                        break;
                    case "quit":
                    case "exit":
                        RequestQuit(0);
                        if (!s_QuitDone) DoQuit();
                        return false;
                    default:
                        Action<string[]> handler;
                        if (s_Commands.TryGetValue(verb, out handler)) handler(rest);
                        else Console.Out.WriteLine("unknown command: " + trimmed);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("command failed: " + trimmed + ": " + e.Message);
            }
            Console.Out.Flush();
            return !hasQuit;
        }

        // A key goes down on the next frame that runs and stays held `frames` frames. Pressing a key that is
        // still held (or was held in the last frame) first runs frames until it is released, so each press is a new key-down.
        static void ScheduleKey(KeyCode key, int frames)
        {
            int guard = 0;
            while ((s_KeyFrames.ContainsKey(key) || s_LastHeld.Contains(key)) && !hasQuit && guard++ < 100000)
                RunFrames(1);
            s_KeyFrames[key] = frames;
            RequestFrames(frames);
        }

        // ---- screen -------------------------------------------------------------------------------
        static readonly Dictionary<Type, PropertyInfo> s_TextProps = new Dictionary<Type, PropertyInfo>();

        static PropertyInfo TextProperty(Type t)
        {
            PropertyInfo p;
            if (s_TextProps.TryGetValue(t, out p)) return p;
            try { p = t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance); }
            catch (AmbiguousMatchException) { p = null; foreach (PropertyInfo q in t.GetProperties(BindingFlags.Public | BindingFlags.Instance)) if (q.Name == "text" && q.PropertyType == typeof(string)) { p = q; break; } }
            if (p != null && (p.PropertyType != typeof(string) || !p.CanRead || p.GetIndexParameters().Length != 0)) p = null;
            s_TextProps[t] = p;
            return p;
        }

        public static string ScreenText()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("scene: ").Append(SceneManagement.SceneManager.GetActiveScene().name).Append('\n');
            foreach (GameObject root in Engine.Roots.ToArray())
                if (!root.m_Destroyed && root.activeInHierarchy && !Flat(root.m_Transform)) AppendObject(sb, root, root.name);
            return sb.ToString();
        }

        // An object scaled to nothing on x or y (a hidden heart, say) shows nothing, nor do its children.
        static bool Flat(Transform t)
        {
            return t.m_LocalScale.x == 0f || t.m_LocalScale.y == 0f;
        }

        static void AppendObject(StringBuilder sb, GameObject go, string path)
        {
            sb.Append(path);
            foreach (Component c in go.m_Components)
            {
                if (c.m_Destroyed || c is Transform) continue;
                if (c is Behaviour b && !b.m_Enabled) continue;
                PropertyInfo p = TextProperty(c.GetType());
                if (p == null) continue;
                string text;
                try { text = (string)p.GetValue(c); }
                catch (Exception) { continue; }
                sb.Append("  \"").Append((text ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "").Replace("\"", "\\\"")).Append('"');
            }
            Vector3 pos = go.m_Transform.position;
            sb.Append("  (").Append(pos.x.ToString("0.##", CultureInfo.InvariantCulture)).Append(", ")
              .Append(pos.y.ToString("0.##", CultureInfo.InvariantCulture)).Append(", ")
              .Append(pos.z.ToString("0.##", CultureInfo.InvariantCulture)).Append(")\n");
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (!child.m_GameObject.m_Destroyed && child.m_GameObject.m_ActiveSelf && !Flat(child))
                    AppendObject(sb, child.m_GameObject, path + "/" + child.m_GameObject.name);
        }
    }
}
