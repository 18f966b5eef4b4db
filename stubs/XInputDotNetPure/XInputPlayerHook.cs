// Stand-in for XInputDotNet's per-run state (XInputDotNet plugin): clears the recorded vibration when the player boots.
using System;

namespace XInputDotNetPure
{
	internal static class XInputPlayerHook
	{
		internal static void Install()
		{
			Array.Clear(Imports.LastVibration, 0, Imports.LastVibration.Length);
		}
	}
}
