// Stand-in for InControl.InputControl (InControl): one control of a device (a button, a stick direction, an axis).
namespace InControl
{
	public class InputControl : InputControlBase
	{
		// What GetControl answers for a control the device does not have: never pressed.
		public static readonly InputControl Null = new InputControl();

		internal InputControl()
		{
		}
	}
}
