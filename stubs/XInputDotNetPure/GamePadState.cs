// Stand-in for XInputDotNetPure.GamePadState (XInputDotNet plugin): one read of an XInput pad.
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	public struct GamePadState
	{
		// XINPUT_STATE as the native plugin fills it (only its first member, the packet number, is read here).
		[StructLayout(LayoutKind.Sequential)]
		public struct RawState
		{
			public uint dwPacketNumber;
		}

		private readonly bool isConnected;
		private readonly uint packetNumber;

		// With no pad here there are no stick values for the dead zone to act on.
		public GamePadState(bool isConnected, RawState rawState, GamePadDeadZone deadZone)
		{
			this.isConnected = isConnected;
			this.packetNumber = isConnected ? rawState.dwPacketNumber : 0u;
		}
	}
}
