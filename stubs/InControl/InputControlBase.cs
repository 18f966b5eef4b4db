// Stand-in for InControl.InputControlBase (InControl): one control's value this frame and last frame.
using System;

namespace InControl
{
	public abstract class InputControlBase
	{
		private float _value;
		private float _lastValue;
		private bool _state;
		private bool _lastState;

		public float Value { get { return _value; } }
		public bool IsPressed { get { return _state; } }
		public bool WasPressed { get { return _state && !_lastState; } }
		public bool HasChanged { get { return _value != _lastValue; } }

		// Once a frame: the new value becomes current, the old one last.
		internal void Commit(float value)
		{
			_lastValue = _value;
			_lastState = _state;
			_value = value;
			_state = Math.Abs(value) > 0f;
		}
	}
}
