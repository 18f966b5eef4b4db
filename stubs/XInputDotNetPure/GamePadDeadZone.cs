// Stand-in for XInputDotNetPure.GamePadDeadZone (XInputDotNet plugin): how stick dead zones are applied.
namespace XInputDotNetPure
{
	public enum GamePadDeadZone
	{
		Circular,
		IndependentAxes,
		None
	}
}
