// Stand-in for InControl's manager behaviour (InControl): updates the devices every frame and gives the host its `pad` command.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	internal static class InControlPlayerHook
	{
		private const string DefaultPadName = "XBox 360 Controller";

		private static readonly Action s_FrameStart = InputManager.UpdateDevices;
		private static readonly Dictionary<int, InputDevice> s_Pads = new Dictionary<int, InputDevice>();
		private static int s_NextNumber = 1;

		internal static void Install()
		{
			InputManager.Reset();
			s_Pads.Clear();
			s_NextNumber = 1;
			Player.frameStart -= s_FrameStart;
			Player.frameStart += s_FrameStart;
			Player.RegisterCommand("pad", Command);
		}

		// pad add [NAME]  |  pad N remove  |  pad N press CONTROL  |  pad N hold CONTROL FRAMES
		internal static void Command(string[] args)
		{
			string[] words = args ?? new string[0];

			if (words.Length >= 1 && words[0] == "add")
			{
				string name = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : DefaultPadName;
				int number = s_NextNumber++;
				InputDevice device = new InputDevice(name, true);
				device.HostNumber = number;
				s_Pads[number] = device;
				Console.WriteLine("pad " + number + " added");
				InputManager.AttachDevice(device);
				return;
			}

			int padNumber;
			InputDevice pad;
			if (words.Length < 2 || !int.TryParse(words[0], out padNumber) || !s_Pads.TryGetValue(padNumber, out pad))
			{
				Console.WriteLine("pad: usage: pad add [NAME] | pad N remove | pad N press CONTROL | pad N hold CONTROL FRAMES");
				return;
			}

			switch (words[1])
			{
				case "remove":
					s_Pads.Remove(padNumber);
					InputManager.DetachDevice(pad);
					Console.WriteLine("pad " + padNumber + " removed");
					break;
				case "press":
				case "hold":
					InputControlType control;
					int frames = 1;
					if (words.Length < 3 || !Enum.TryParse(words[2], true, out control) || control == InputControlType.None || control == InputControlType.Count)
					{
						Console.WriteLine("pad: unknown control " + (words.Length > 2 ? words[2] : "(none)"));
						return;
					}
					if (words[1] == "hold" && (words.Length < 4 || !int.TryParse(words[3], out frames) || frames < 1))
					{
						Console.WriteLine("pad: hold needs a frame count");
						return;
					}
					// As with keys: a control still down is first let go, so each press is a new press.
					int guard = 0;
					while (pad.IsDown(control) && pad.IsAttached && !Player.hasQuit && guard++ < 100000)
					{
						Player.RunFrames(1);
					}
					pad.Hold(control, frames);
					Player.RequestFrames(frames);
					break;
				default:
					Console.WriteLine("pad: unknown action " + words[1]);
					break;
			}
		}
	}
}
