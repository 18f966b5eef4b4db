using System;
using System.Runtime.InteropServices;


namespace XInputDotNetPure
{
	public class GamePad
	{
		public static GamePadState GetState(PlayerIndex playerIndex, GamePadDeadZone deadZone)
		{
			IntPtr rawStatePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(GamePadState.RawState)));

			uint dwResult = Imports.XInputGamePadGetState((uint)playerIndex, rawStatePtr);

			GamePadState.RawState rawState = (GamePadState.RawState)Marshal.PtrToStructure(rawStatePtr, typeof(GamePadState.RawState));
			Marshal.FreeHGlobal(rawStatePtr);

			return new GamePadState(dwResult == 0u, rawState, deadZone);
		}

		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			return GetState(playerIndex, GamePadDeadZone.IndependentAxes);
		}

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			Imports.XInputGamePadSetState((uint)playerIndex, leftMotor, rightMotor);
		}
	}
}
