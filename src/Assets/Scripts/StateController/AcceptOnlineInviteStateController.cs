/*
 * A passing state that leaves any network session and checks connectivity and online permission,
 * then builds a GameSetupData for the online game type and moves to ONLINE_PLAYER_SELECT, or falls
 * back to MAIN_MENU. When an online check is still pending, the result comes later through
 * _HandleOnlineChecked, which unsubscribes itself before acting. Invite ids passed to Enable
 * decide the role: a string array makes this player the inviter, and anything else makes them the
 * invitee.
 */
using System;
using System.Collections.Generic;
using InControl;
using TMPro;
using UnityEngine;

public class AcceptOnlineInviteStateController : AbstractBricksStateController
{
	private string[] _inviteIds;

	public AcceptOnlineInviteStateController()
	{
		this._sceneName = "AcceptOnlineInvite";
	}

	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		// Data of any other type is treated as no invite ids; the type test is also false for
		// null.
		if (data != null && data is string[])
		{
			this._inviteIds = (string[])data;
		}
		else
		{
			this._inviteIds = null;
		}
		// Network objects are cleaned up and the connection dropped before anything new is set up.
		MonoBehaviourSingleton<NetManager>.instance.CleanupObjects();
		MonoBehaviourSingleton<NetManager>.instance.Disconnect();
	}

	protected override void _OnStateLoaded()
	{
		base._OnStateLoaded();
		GameObject gameObject = GameObject.Find("UI Root/LoadingText");
		gameObject.GetComponent<TextMeshProUGUI>().text = LanguageManager.Gets((this._inviteIds == null) ? "ACCEPTING_INVITE" : "PLAY_TOGETHER");
		if (!ConnectionUtil.CheckConnectionAvailable())
		{
			Singleton<StateManager>.instance.ChangeState("MAIN_MENU", null);
			return;
		}
		// The handler is subscribed before CheckOnlineAllowed runs so that a result reported
		// during or after that call is not missed.
		bool flag = ConnectionUtil.OnlineCheckNeeded();
		if (flag)
		{
			ConnectionUtil.onlineChecked += new Action<bool>(this._HandleOnlineChecked);
		}
		bool flag2 = ConnectionUtil.CheckOnlineAllowed();
		// On refusal the pending subscription is removed so that a later result cannot start a
		// second state change after the move to the main menu.
		if (!flag2)
		{
			ConnectionUtil.onlineChecked -= new Action<bool>(this._HandleOnlineChecked);
			new MessagePopup(LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_TITLE"), LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_MESSAGE"), false).Open();
			Singleton<StateManager>.instance.ChangeState("MAIN_MENU", null);
		}
		else if (!flag)
		{
			this._GoToLobby();
		}
	}

	private void _GoToLobby()
	{
		GameSetupData gameSetupData = new GameSetupData();
		gameSetupData.gameType = Singleton<GameTypeAndModeManager>.instance.GetSelectModelById<GameTypeModel>("om");
		List<GameModeModel> list = new List<GameModeModel>();
		// Collects game modes from every world of the online game type, using the "ANY" type
		// filter.
		foreach (WorldModel worldModel in gameSetupData.gameType.worlds)
		{
			list.AddRange(worldModel.GetGameModesByType("ANY"));
		}
		gameSetupData.gameModes = list;
		// With no devices the keyboard is the only input.
		if (MonoBehaviourSingleton<ControllerManager>.instance.deviceCount == 0)
		{
			gameSetupData.inputs = new string[]
			{
				"KEYBOARD"
			};
		}
		else
		{
			// Chooses one input in order of priority: the slot whose device is the active one,
			// then the first slot with a known and attached device, then the keyboard. A chosen
			// controller slot is locked; the keyboard fallback locks nothing.
			bool flag = false;
			string[] controllerNames = ControllerManager.controllerNames;
			for (int i = 0; i < controllerNames.Length; i++)
			{
				string text = controllerNames[i];
				InputDevice deviceForControllerId = MonoBehaviourSingleton<ControllerManager>.instance.GetDeviceForControllerId(text);
				if (deviceForControllerId == InControl.InputManager.ActiveDevice)
				{
					flag = true;
					gameSetupData.inputs = new string[]
					{
						text
					};
					MonoBehaviourSingleton<ControllerManager>.instance.LockControllerSlotById(text);
					break;
				}
			}
			if (!flag)
			{
				string[] controllerNames2 = ControllerManager.controllerNames;
				for (int j = 0; j < controllerNames2.Length; j++)
				{
					string text2 = controllerNames2[j];
					InputDevice deviceForControllerId2 = MonoBehaviourSingleton<ControllerManager>.instance.GetDeviceForControllerId(text2);
					if (deviceForControllerId2.IsKnown && deviceForControllerId2.IsAttached)
					{
						flag = true;
						gameSetupData.inputs = new string[]
						{
							text2
						};
						MonoBehaviourSingleton<ControllerManager>.instance.LockControllerSlotById(text2);
						break;
					}
				}
			}
			if (!flag)
			{
				gameSetupData.inputs = new string[]
				{
					"KEYBOARD"
				};
			}
		}
		// Having ids to send means this player is the one inviting; without them this player is
		// joining.
		if (this._inviteIds != null)
		{
			gameSetupData.inviteMode = GameSetupData.InviteMode.INVITER;
			gameSetupData.inviteIds = this._inviteIds;
		}
		else
		{
			gameSetupData.inviteMode = GameSetupData.InviteMode.INVITEE;
		}
		Singleton<StateManager>.instance.ChangeState("ONLINE_PLAYER_SELECT", gameSetupData);
	}

	private void _HandleOnlineChecked(bool allowed)
	{
		// Unsubscribes first so that the handler runs once per check.
		ConnectionUtil.onlineChecked -= new Action<bool>(this._HandleOnlineChecked);
		if (allowed)
		{
			this._GoToLobby();
		}
		else
		{
			Singleton<StateManager>.instance.ChangeState("MAIN_MENU", null);
		}
	}
}
