// Stand-in for UnityEngine.Debug (Unity engine): log lines go straight to standard output.
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        internal static void Write(LogType type, string message, string stackTrace)
        {
            string prefix;
            switch (type)
            {
                case LogType.Warning: prefix = "Warning: "; break;
                case LogType.Error: prefix = "Error: "; break;
                case LogType.Assert: prefix = "Assert: "; break;
                case LogType.Exception: prefix = "Exception: "; break;
                default: prefix = ""; break;
            }
            Console.Out.WriteLine(prefix + message);
            Console.Out.Flush();
            Application.RaiseLog(message, stackTrace ?? "", type);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Text(message), null); }
        public static void Log(object message, Object context) { Write(LogType.Log, Text(message), null); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), null); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), null); }
        public static void LogError(object message, Object context) { Write(LogType.Error, Text(message), null); }
        public static void LogException(Exception exception) { LogException(exception, null); }
        public static void LogException(Exception exception, Object context)
        {
            if (exception is System.Reflection.TargetInvocationException tie && tie.InnerException != null) exception = tie.InnerException;
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace, exception.StackTrace);
        }

        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
