// Stand-in for UnityEngine.Application (Unity engine): paths in the data folder, quit, platform, language.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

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

        // The machine's language (its UI culture, from LANG/LC_ALL); English where Unity names no such language.
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string name = CultureInfo.GetCultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
                return Enum.TryParse(name, out language) ? language : SystemLanguage.English;
            }
        }

        public static string persistentDataPath { get { return s_DataPath; } }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }

        static readonly List<string> s_OpenedUrls = new List<string>();
    }
}
