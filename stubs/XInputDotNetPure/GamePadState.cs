// Stand-in for XInputDotNetPure.GamePadState (XInputDotNet plugin): one read of an XInput pad.
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	public struct GamePadState
	{
		// Layout of XINPUT_STATE, as the native plugin fills it.
		[StructLayout(LayoutKind.Sequential)]
		public struct RawState
		{
			public uint dwPacketNumber;
			public GamePad Gamepad;

			[StructLayout(LayoutKind.Sequential)]
			public struct GamePad
			{
				public ushort wButtons;
				public byte bLeftTrigger;
				public byte bRightTrigger;
				public short sThumbLX;
				public short sThumbLY;
				public short sThumbRX;
				public short sThumbRY;
			}
		}

		private readonly bool isConnected;
		private readonly uint packetNumber;

		// With no pad here there are no stick values for the dead zone to act on.
		public GamePadState(bool isConnected, RawState rawState, GamePadDeadZone deadZone)
		{
			this.isConnected = isConnected;
			this.packetNumber = isConnected ? rawState.dwPacketNumber : 0u;
		}

		public bool IsConnected { get { return isConnected; } }

		public uint PacketNumber { get { return packetNumber; } }
	}
}
