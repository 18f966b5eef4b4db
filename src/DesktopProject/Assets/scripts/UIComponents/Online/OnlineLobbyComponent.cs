/*
 * Keeps the lobby's player slot views in step with the networked player list. The constructor
 * collects slot objects named PlayerSlot1, PlayerSlot2 and so on. It also subscribes to the static
 * NetPlayer create and destroy events and to each existing player's status changes. Cleanup
 * removes these subscriptions, and unless it runs the static events keep calling this object. When
 * a player appears or leaves, the slots are refilled in player order and statusChange is raised.
 * Input actions, connection state, lock and ready permission are passed on to every slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnlineLobbyComponent : ICleanup, IUpdatable
{
	/// <summary>
	/// True only when every player not being destroyed is ready and at least one of them is remote.
	/// With no such players it is false.
	/// </summary>
	public bool ready
	{
		get { return _GetReady(); }
	}

	/// <summary>
	/// Write-only; the value is stored and pushed to every slot.
	/// </summary>
	public bool allowReady 
	{
		set { _SetAllowReady(value); }
	}

	public bool locked
	{
		get { return _locked; }
		set { _SetLocked(value);}
	}

	public event Action statusChange;
	public event Action back;

	private List<OnlinePlayerSlotComponent> _playerSlots = new List<OnlinePlayerSlotComponent>();
	private bool _locked;

	private string[] _localInputs;
	private Dictionary<int, int> _selectedWizardIds;
	private bool _allowReady;

	public OnlineLobbyComponent(string[] localInputs, Dictionary<int, int> selectedWizardIds, GameSetupData.InviteMode inviteMode)
	{
		_localInputs = localInputs;
		_selectedWizardIds = selectedWizardIds;

		// Numbering starts at 1 and stops at the first missing number, so PlayerSlot1 and
		// PlayerSlot3 without PlayerSlot2 give one slot.
		int i = 1;
		GameObject playerSlotObj = GameObject.Find("PlayerSlot" + i);
		while (playerSlotObj != null)
		{
			OnlinePlayerSlotComponent playerSlot = new OnlinePlayerSlotComponent(playerSlotObj, inviteMode);
			playerSlot.back += _HandleBack;
			_playerSlots.Add(playerSlot);
			playerSlotObj = GameObject.Find("PlayerSlot" + (i = i + 1));
		}

		NetPlayer.create += _HandlePlayerCreated;
		NetPlayer.destroy += _HandlePlayerDestroyed;

		foreach (NetPlayer player in NetPlayer.players)
		{
			player.statusChange += _HandlePlayerStatusChange;
		}

		_UpdateSlots();
	}	

	public void Cleanup()
	{
		NetPlayer.create -= _HandlePlayerCreated;
		NetPlayer.destroy -= _HandlePlayerDestroyed;

		foreach (OnlinePlayerSlotComponent playerSlot in _playerSlots)
		{
			playerSlot.back -= _HandleBack;
			playerSlot.Cleanup();
		}

		foreach (NetPlayer player in NetPlayer.players)
		{
			player.statusChange -= _HandlePlayerStatusChange;
		}
	}

	public void HandleAction(string action, float value)
	{
		foreach (OnlinePlayerSlotComponent playerSlot in _playerSlots)
		{
			playerSlot.HandleAction(action, value);
		}
	}

	public void SetConnected(bool connected)
	{
		foreach (OnlinePlayerSlotComponent playerSlot in _playerSlots)
		{
			playerSlot.SetConnected(connected);
		}
	}

	public void Update()
	{
		foreach(OnlinePlayerSlotComponent playerSlot in _playerSlots)
		{
			playerSlot.Update();
		}
	}

	/// <summary>
	/// Fills slots in player order. A player being destroyed is skipped by stepping slotI back, so
	/// the same slot takes the next player, and slots left over get null. Players A, B (being
	/// destroyed) and C with three slots give A, C, null. Players beyond the slot count get no
	/// slot.
	/// </summary>
	private void _UpdateSlots()
	{
		int slotI = 0;
		int playerI = 0;

		while (slotI < _playerSlots.Count)
		{
			if (playerI < NetPlayer.players.Count)
			{
				NetPlayer player = NetPlayer.players[playerI++];
				if (!player.destroying)
				{
					_playerSlots[slotI].player = player;
				}
				else
				{
					slotI--;
				}
			}

			else
			{
				_playerSlots[slotI].player = null;
			}

			slotI++;
		}
	}

	private void _OnStatusChange()
	{
		if (statusChange != null)
		{
			statusChange();
		}
	}

	private void _OnBack()
	{
		if (back != null)
		{
			back();
		}
	}

	private void _HandlePlayerCreated(NetPlayer player)
	{
		player.statusChange += _HandlePlayerStatusChange;

		if (player.isLocalPlayer)
		{
			Debug.Log("Created local player " + player.playerControllerId);
			// The controller id is used as an index into _localInputs, so it must lie within that
			// array.
			player.id = _localInputs[player.playerControllerId];
			IUser user = MonoBehaviourSingleton<UserManager>.instance.GetUserByControllerId(player.id);

			if (user != null)
			{
				player.user = user;
			}

			player.status = NetPlayer.ReadyStatus.Waiting;

			// Wizard 0 is used when no choice was stored for this controller.
			int wizardId = 0;
			if (_selectedWizardIds.ContainsKey(player.playerControllerId))
			{
				wizardId = _selectedWizardIds[player.playerControllerId];
			}

			player.wizardId = wizardId;
		}

		else
		{
			Debug.Log("Created remote player " + player.netId);
			// Remote ids come from the network id, such as RemotePlayer5.
			player.id = "RemotePlayer" + player.netId.ToString();
		}

		_UpdateSlots();
		_OnStatusChange();
	}

	private void _HandlePlayerDestroyed(NetPlayer player)
	{
		// Detaching first means later status changes from this player no longer reach the lobby.
		player.statusChange -= _HandlePlayerStatusChange;
		Debug.Log("Destroyed player " + player.id);
		_UpdateSlots();
		_OnStatusChange();
	}

	private void _HandlePlayerStatusChange()
	{
		_OnStatusChange();
	}

	private void _HandleBack()
	{
		_OnBack();
	}

	private bool _GetReady()
	{
		bool otherPlayersReady = true;
		bool localPlayer = true;

		foreach (NetPlayer player in NetPlayer.players)
		{
			if (player.destroying)
			{
				continue;
			}

			if (!player.ready)
			{
				otherPlayersReady = false;
			}

			if (!player.isLocalPlayer)
			{
				localPlayer = false;
			}
		}

		return otherPlayersReady && !localPlayer;
	}

	private void _SetAllowReady(bool value)
	{
		_allowReady = value;

		for (int i = 0; i < _playerSlots.Count; i++)
		{
			_playerSlots[i].allowReady = _allowReady;
		}
	}

	private void _SetLocked(bool value)
	{
		_locked = value;

		for (int i = 0; i < _playerSlots.Count; i++)
		{
			_playerSlots[i].locked = _locked;
		}
	}
}
