using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// The overview of an online match, shown while a player holds the game info button: the mode and its
/// difficulty, what the mode is about, and every player of the match with level and ELO score (a player who
/// left is marked so). It takes no input: the game goes on under it and its owner opens and closes it.
/// </summary>
public class GameInfoPopup : BasePopup
{
	private const string _PLAYER_SLOT_PREFIX = "Player";

	private GameModeModel _gameModeModel;
	private List<NetPlayerAtStartup> _players;

	public GameInfoPopup(GameModeModel gameModeModel, List<NetPlayerAtStartup> players) : base("GAME_INFO_POPUP", false, false)
	{
		_showCursor = false;

		_gameModeModel = gameModeModel;
		_players = players ?? new List<NetPlayerAtStartup>();

		foreach (NetPlayerAtStartup player in _players)
		{
			player.change += _HandlePlayerChanged;
		}

		_UpdateMode();
		_UpdatePlayers();
	}

	public override void Cleanup()
	{
		foreach (NetPlayerAtStartup player in _players)
		{
			player.change -= _HandlePlayerChanged;
		}

		base.Cleanup();
	}

	protected override void _CreateInputLayer()
	{
		// shown while a button is held: the players' input stays with the game
	}

	protected override void _Open()
	{
		_UpdatePlayers();

		base._Open();
	}

	private void _UpdateMode()
	{
		string title = string.Empty;
		string description = string.Empty;

		if (_gameModeModel != null)
		{
			if (_gameModeModel.parentWorld != null)
			{
				title = LanguageManager.Gets("MODE_" + _gameModeModel.parentWorld.type) + " " + LanguageManager.Gets("DIFFICULTY_" + _gameModeModel.type);
			}
			else
			{
				title = _gameModeModel.name;
			}

			ExplanationStruct explanation = string.IsNullOrEmpty(_gameModeModel.explanationId) ? null : Singleton<ExplanationManager>.instance.GetExplanation(_gameModeModel.explanationId);
			if (explanation != null)
			{
				description = LanguageManager.Gets(explanation.subtitle);
			}
		}

		WBTools.FindChildByName(_container, "Background/Title").GetComponent<TextMeshProUGUI>().text = title;
		WBTools.FindChildByName(_container, "Background/Description").GetComponent<TextMeshProUGUI>().text = description;
	}

	private void _UpdatePlayers()
	{
		GameObject playerContainer = WBTools.FindChildByName(_container, "Background/Players");
		if (playerContainer == null)
		{
			return;
		}

		int slotIndex = 1;
		GameObject slot = WBTools.FindChildByName(playerContainer, _PLAYER_SLOT_PREFIX + slotIndex);
		while (slot != null)
		{
			NetPlayerAtStartup player = slotIndex <= _players.Count ? _players[slotIndex - 1] : null;
			slot.SetActive(player != null);

			if (player != null)
			{
				string name = string.IsNullOrEmpty(player.username) ? "..." : player.username;
				if (!player.connected)
				{
					name += " (" + LanguageManager.Gets("GAME_INFO_PLAYER_LEFT") + ")";
				}

				WBTools.FindChildByName(slot, "Name").GetComponent<TextMeshProUGUI>().text = name;
				WBTools.FindChildByName(slot, "Level").GetComponent<TextMeshProUGUI>().text = Singleton<PlayerLevelManager>.instance.GetLevelName(player.level);
				WBTools.FindChildByName(slot, "EloScore").GetComponent<TextMeshProUGUI>().text = player.eloScore.ToString();
			}

			slotIndex++;
			slot = WBTools.FindChildByName(playerContainer, _PLAYER_SLOT_PREFIX + slotIndex);
		}
	}

	private void _HandlePlayerChanged(NetPlayerAtStartup player)
	{
		_UpdatePlayers();
	}
}
