// Stand-in for UnityEngine.Application (Unity engine): paths in the data folder, quit, platform, language.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, Switch = 32
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
    public enum ApplicationInstallMode { Unknown = 0, Store = 1, DeveloperBuild = 2, Adhoc = 3, Enterprise = 4, Editor = 5 }

    public static class Application
    {
        internal static string s_DataPath = Path.GetFullPath("data");
        internal static bool s_Quitting;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;
        public static event Func<bool> wantsToQuit;
        public static event Action<bool> focusChanged;

        internal static void Reset(string dataDir)
        {
            s_DataPath = Path.GetFullPath(string.IsNullOrEmpty(dataDir) ? "data" : dataDir);
            Directory.CreateDirectory(s_DataPath);
            s_Quitting = false;
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            quitting = null;
            wantsToQuit = null;
            focusChanged = null;
            targetFrameRate = -1;
            runInBackground = false;
            backgroundLoadingPriority = ThreadPriority.Normal;
            s_OpenedUrls.Clear();
        }

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            LogCallback cb = logMessageReceived;
            LogCallback cb2 = logMessageReceivedThreaded;
            if (cb == null && cb2 == null) return;
            try
            {
                if (cb != null) cb(message, stackTrace, type);
                if (cb2 != null) cb2(message, stackTrace, type);
            }
            catch (Exception e) { Console.Out.WriteLine("Exception in log callback: " + e.Message); }
        }

        internal static bool AskQuit()
        {
            Func<bool> w = wantsToQuit;
            if (w != null)
                foreach (Func<bool> f in w.GetInvocationList())
                    if (!((Func<bool>)f)()) return false;
            return true;
        }

        internal static void RaiseQuitting()
        {
            Action q = quitting;
            if (q != null) q();
        }

        public static void Quit() { Quit(0); }
        public static void Quit(int exitCode)
        {
            Player.RequestQuit(exitCode);
        }

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static bool isBatchMode { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isConsolePlatform { get { return false; } }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string persistentDataPath { get { return s_DataPath; } }
        public static string temporaryCachePath
        {
            get { string p = Path.Combine(s_DataPath, "Cache"); return p; }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string consoleLogPath { get { return ""; } }

        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "5.3.4f1"; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return "DefaultCompany"; } }
        public static string identifier { get { return "com.DefaultCompany.Game"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string cloudProjectId { get { return ""; } }
        public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Unknown; } }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }

        [Obsolete] public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        [Obsolete] public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        [Obsolete] public static bool isLoadingLevel { get { return false; } }
        [Obsolete] public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        [Obsolete] public static void LoadLevelAdditive(string name) { SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive); }
        [Obsolete] public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }

        static readonly List<string> s_OpenedUrls = new List<string>();
        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
            Console.Out.WriteLine("OpenURL: " + url);
        }
        internal static IList<string> openedUrls { get { return s_OpenedUrls; } }

        public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
        public static void ExternalCall(string functionName, params object[] args) { }
        public static bool RequestAdvertisingIdentifierAsync(Func<string, bool, string, bool> cb) { return false; }
    }
}
