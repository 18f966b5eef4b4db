// Stand-in for XInputDotNetPure.Imports (XInputDotNet plugin): the native XInputInterface calls. No pad is ever attached here.
// Public here because the game's own copy of GamePad (src/Plugins/XInputDotNetPure) lives in another assembly.
using System;
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	public static class Imports
	{
		// XInput's ERROR_DEVICE_NOT_CONNECTED.
		public const uint ErrorDeviceNotConnected = 1167u;

		// Last vibration asked for, per pad (left motor, right motor).
		public static readonly float[,] LastVibration = new float[4, 2];

		public static uint XInputGamePadGetState(uint playerIndex, IntPtr state)
		{
			// Answer "not connected" with a zeroed state.
			int size = Marshal.SizeOf(typeof(GamePadState.RawState));
			for (int i = 0; i < size; i++)
			{
				Marshal.WriteByte(state, i, 0);
			}
			return ErrorDeviceNotConnected;
		}

		public static void XInputGamePadSetState(uint playerIndex, float leftMotor, float rightMotor)
		{
			if (playerIndex < 4u)
			{
				LastVibration[playerIndex, 0] = leftMotor;
				LastVibration[playerIndex, 1] = rightMotor;
			}
		}
	}
}
