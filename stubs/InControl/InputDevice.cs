// Stand-in for InControl.InputDevice (InControl): a controller. Here every device is a virtual pad driven by the host's `pad` command.
using System;

namespace InControl
{
	public class InputDevice
	{
		// What InputManager.ActiveDevice answers when no device has been used.
		public static readonly InputDevice Null = new InputDevice("None", false);

		private readonly InputControl[] _controls = new InputControl[(int)InputControlType.Count];
		// Frames each control stays held, as asked by `pad N press/hold`.
		private readonly int[] _holdFrames = new int[(int)InputControlType.Count];

		internal InputDevice(string name, bool known)
		{
			Name = name;
			IsKnown = known;
			if (known)
			{
				for (int i = 1; i < _controls.Length; i++)
				{
					_controls[i] = new InputControl();
				}
			}
			LeftStickX = new InputControl();
			LeftStickY = new InputControl();
			RightStickX = new InputControl();
			RightStickY = new InputControl();
			DPadX = new InputControl();
			DPadY = new InputControl();
		}

		public string Name { get; protected set; }
		public bool IsKnown { get; private set; }
		public bool IsAttached { get; internal set; }
		public bool IsSupportedOnThisPlatform { get { return IsKnown; } }
		// Index among attached devices of the same name; the game numbers them itself.
		public int id { get; set; }

		// Number the host gave the pad (`pad N ...`).
		internal int HostNumber { get; set; }
		// Frame of the last press, for InputManager.ActiveDevice.
		internal long LastInputFrame { get; private set; }

		public InputControl LeftStickX { get; private set; }
		public InputControl LeftStickY { get; private set; }
		public InputControl RightStickX { get; private set; }
		public InputControl RightStickY { get; private set; }
		public InputControl DPadX { get; private set; }
		public InputControl DPadY { get; private set; }

		public InputControl GetControl(InputControlType controlType)
		{
			int index = (int)controlType;
			if (index < 0 || index >= _controls.Length || _controls[index] == null)
			{
				return InputControl.Null;
			}
			return _controls[index];
		}

		internal void Hold(InputControlType controlType, int frames)
		{
			int index = (int)controlType;
			_holdFrames[index] = Math.Max(_holdFrames[index], frames);
		}

		// Held by the host, or read as pressed in the last frame.
		internal bool IsDown(InputControlType controlType)
		{
			return _holdFrames[(int)controlType] > 0 || GetControl(controlType).IsPressed;
		}

		internal void Release()
		{
			Array.Clear(_holdFrames, 0, _holdFrames.Length);
		}

		// Once a frame: held controls read 1, the rest 0; the axes follow from the directions.
		internal void UpdateControls(long frame)
		{
			bool pressed = false;
			for (int i = 1; i < _controls.Length; i++)
			{
				if (_controls[i] == null)
				{
					continue;
				}
				float value = 0f;
				if (_holdFrames[i] > 0)
				{
					value = 1f;
					_holdFrames[i]--;
				}
				_controls[i].Commit(value);
				pressed |= _controls[i].WasPressed;
			}
			LeftStickX.Commit(_Value(InputControlType.LeftStickRight) - _Value(InputControlType.LeftStickLeft));
			LeftStickY.Commit(_Value(InputControlType.LeftStickUp) - _Value(InputControlType.LeftStickDown));
			RightStickX.Commit(_Value(InputControlType.RightStickRight) - _Value(InputControlType.RightStickLeft));
			RightStickY.Commit(_Value(InputControlType.RightStickUp) - _Value(InputControlType.RightStickDown));
			DPadX.Commit(_Value(InputControlType.DPadRight) - _Value(InputControlType.DPadLeft));
			DPadY.Commit(_Value(InputControlType.DPadUp) - _Value(InputControlType.DPadDown));
			if (pressed)
			{
				LastInputFrame = frame;
			}
		}

		private float _Value(InputControlType controlType)
		{
			return GetControl(controlType).Value;
		}
	}
}
