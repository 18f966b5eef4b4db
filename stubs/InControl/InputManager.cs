// Stand-in for InControl.InputManager (InControl): the attached devices, the active one, and attach/detach events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace InControl
{
	public static class InputManager
	{
		private static readonly List<InputDevice> _devices = new List<InputDevice>();
		private static readonly ReadOnlyCollection<InputDevice> _readOnlyDevices = new ReadOnlyCollection<InputDevice>(_devices);
		private static InputDevice _activeDevice = InputDevice.Null;
		private static long _frame;

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;
		public static event Action<InputDevice> OnActiveDeviceChanged;

		public static ReadOnlyCollection<InputDevice> Devices
		{
			get { return _readOnlyDevices; }
		}

		// The device used last; InputDevice.Null while none has been used.
		public static InputDevice ActiveDevice
		{
			get { return _activeDevice; }
		}

		internal static void Reset()
		{
			foreach (InputDevice device in _devices)
			{
				device.IsAttached = false;
			}
			_devices.Clear();
			_activeDevice = InputDevice.Null;
			_frame = 0;
			OnDeviceAttached = null;
			OnDeviceDetached = null;
			OnActiveDeviceChanged = null;
		}

		internal static void AttachDevice(InputDevice device)
		{
			if (device.IsAttached)
			{
				return;
			}
			device.IsAttached = true;
			_devices.Add(device);
			if (OnDeviceAttached != null)
			{
				OnDeviceAttached(device);
			}
		}

		internal static void DetachDevice(InputDevice device)
		{
			if (!device.IsAttached)
			{
				return;
			}
			device.IsAttached = false;
			device.Release();
			_devices.Remove(device);
			if (OnDeviceDetached != null)
			{
				OnDeviceDetached(device);
			}
			if (_activeDevice == device)
			{
				_SetActiveDevice(InputDevice.Null);
			}
		}

		// Once a frame, before the game's updates: devices read their controls, the last one used becomes active.
		internal static void UpdateDevices()
		{
			_frame++;
			InputDevice active = _activeDevice;
			for (int i = 0; i < _devices.Count; i++)
			{
				InputDevice device = _devices[i];
				device.UpdateControls(_frame);
				if (device.LastInputFrame == _frame)
				{
					active = device;
				}
			}
			if (active != _activeDevice)
			{
				_SetActiveDevice(active);
			}
		}

		private static void _SetActiveDevice(InputDevice device)
		{
			_activeDevice = device;
			if (OnActiveDeviceChanged != null)
			{
				OnActiveDeviceChanged(device);
			}
		}
	}
}
