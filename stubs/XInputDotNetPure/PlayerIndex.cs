// Stand-in for XInputDotNetPure.PlayerIndex (XInputDotNet plugin): which of the four XInput pads.
namespace XInputDotNetPure
{
	public enum PlayerIndex
	{
		One = 0,
		Two,
		Three,
		Four
	}
}
