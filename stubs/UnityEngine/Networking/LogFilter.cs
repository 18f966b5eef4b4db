// Stand-in for UnityEngine.Networking.LogFilter (UNET log level switches).
namespace UnityEngine.Networking
{
	public class LogFilter
	{
		public const int Developer = 0;
		public const int Debug = 1;
		public const int Info = 2;
		public const int Warn = 3;
		public const int Error = 4;
		public const int Fatal = 5;

		internal static int s_CurrentLogLevel = Info;

		internal static bool logDev { get { return s_CurrentLogLevel <= Developer; } }
		public static bool logDebug { get { return s_CurrentLogLevel <= Debug; } }
		public static bool logWarn { get { return s_CurrentLogLevel <= Warn; } }
		public static bool logError { get { return s_CurrentLogLevel <= Error; } }
	}
}
