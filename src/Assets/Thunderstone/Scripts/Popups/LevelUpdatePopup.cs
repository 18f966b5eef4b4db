using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// The end of an online match: the ranking of all players of the match (the own player highlighted, players who
/// left marked offline) with the experience each earned, the own level bar moving from the old experience to
/// the new one, and a message with the experience won or lost. A match with friends (not ranked) earns nothing.
/// One button closes it.
/// </summary>
public class LevelUpdatePopup : BasePopup
{
	private const string OK = "OK";

	private const float _ITEM_SPACING = 70f;
	private const float _LEVEL_ANIMATION_DELAY = 0.5f;

	private List<NetPlayerAtStartup> _netPlayersAtStartup;
	private PlayerRankStruct _currentPlayerRank;
	private List<PlayerRankStruct> _allPlayerRanks;
	private int _experienceChange;
	private int _previousExperience;
	private int _newExperience;
	private bool _ranked;

	private ListSelectComponent _listSelect;
	private LevelRankInfo _levelRankInfo;
	private List<GameObject> _items = new List<GameObject>();
	private GameObject _bottomMessage;

	public LevelUpdatePopup(List<NetPlayerAtStartup> netPlayersAtStartup, PlayerRankStruct currentPlayerRank, List<PlayerRankStruct> allPlayerRanks, int experienceChange, int previousExperience, int newExperience, bool ranked) : base("LEVEL_UPDATE_POPUP", true, false)
	{
		_netPlayersAtStartup = netPlayersAtStartup ?? new List<NetPlayerAtStartup>();
		_currentPlayerRank = currentPlayerRank;
		_allPlayerRanks = allPlayerRanks ?? new List<PlayerRankStruct>();
		_experienceChange = experienceChange;
		_previousExperience = previousExperience;
		_newExperience = newExperience;
		_ranked = ranked;

		WBTools.FindChildByName(_container, "Background/Title").GetComponent<TextMeshProUGUI>().text = LanguageManager.Gets(_ranked ? "LEVEL_UPDATE_POPUP_TITLE" : "LEVEL_UPDATE_POPUP_TITLE_FRIENDS");

		_CreateRankItems();
		_CreateLevelRankInfo();
		_CreateBottomMessage();
	}

	public override void Cleanup()
	{
		if (_listSelect != null)
		{
			_listSelect.select -= _HandleMenuItemSelected;
			_listSelect.Cleanup();
			_listSelect = null;
		}

		if (_levelRankInfo != null)
		{
			_levelRankInfo.levelChanged -= _HandleLevelChanged;
			_levelRankInfo.Cleanup();
			_levelRankInfo = null;
		}

		_items.Clear();
		_bottomMessage = null;

		base.Cleanup();
	}

	protected override void _Open()
	{
		base._Open();

		List<SelectModel> menuItems = new List<SelectModel>();
		menuItems.Add(new MenuItemSelectModel(OK, "POPUP_BUTTON_OK"));

		_listSelect = new ListSelectComponent(menuItems, WBTools.FindChildByName(_container, "Background/ButtonContainer"), Vector3.zero, typeof(PopupListSelectElementComponent), true, 13, 60, 260);
		_listSelect.select += _HandleMenuItemSelected;
		_listSelect.Update();

		_AnimateLevel();
	}

	private void _CreateRankItems()
	{
		GameObject rankContainer = WBTools.FindChildByName(_container, "Background/RankContainer");

		// the players who finished, best first; then those without a rank; then those who left
		List<PlayerRankStruct> ranks = new List<PlayerRankStruct>(_allPlayerRanks);
		ranks.Sort((a, b) => _RankOrder(a.rank).CompareTo(_RankOrder(b.rank)));

		int index = 0;
		foreach (PlayerRankStruct playerRank in ranks)
		{
			bool self = playerRank == _currentPlayerRank;
			GameObject item = Singleton<ResourceManager>.instance.InstantiateByName(self ? "LEVEL_UPDATE_PLAYER_RANK_ITEM_SELF" : "LEVEL_UPDATE_PLAYER_RANK_ITEM", new Vector3(0f, -index * _ITEM_SPACING), rankContainer);

			NetPlayerAtStartup startup = _FindStartup(playerRank.playerNetId);
			string username = startup != null ? startup.username : (playerRank.player != null ? playerRank.player.username : string.Empty);
			int level = startup != null ? startup.level : (playerRank.player != null ? playerRank.player.level : 0);
			if (self)
			{
				level = Singleton<PlayerLevelManager>.instance.GetLevel(_newExperience);
			}

			_SetText(item, "Rank", playerRank.rank > 0 ? playerRank.rank.ToString() : "-");
			_SetText(item, "Name", string.IsNullOrEmpty(username) ? "..." : username);
			_SetText(item, "Level", Singleton<PlayerLevelManager>.instance.GetLevelName(level));
			_SetText(item, "Experience", playerRank.experience >= 0 && _ranked ? "+" + playerRank.experience : string.Empty);

			_items.Add(item);
			index++;
		}

		foreach (NetPlayerAtStartup startup in _netPlayersAtStartup)
		{
			if (_FindRank(startup.netId) != null)
			{
				continue;
			}

			GameObject item = Singleton<ResourceManager>.instance.InstantiateByName("LEVEL_UPDATE_PLAYER_RANK_ITEM_OFFLINE", new Vector3(0f, -index * _ITEM_SPACING), rankContainer);
			_SetText(item, "Name", string.IsNullOrEmpty(startup.username) ? "..." : startup.username);
			_SetText(item, "Level", LanguageManager.Gets("LEVEL_UPDATE_PLAYER_OFFLINE"));

			_items.Add(item);
			index++;
		}
	}

	private void _CreateLevelRankInfo()
	{
		GameObject levelContainer = WBTools.FindChildByName(_container, "Background/LevelContainer");
		_levelRankInfo = new LevelRankInfo(levelContainer);
		_levelRankInfo.SetProgressInstant(Singleton<PlayerLevelManager>.instance.GetLevelWithProgress(_previousExperience));
		_levelRankInfo.levelChanged += _HandleLevelChanged;
	}

	private void _CreateBottomMessage()
	{
		if (!_ranked || _experienceChange == 0)
		{
			return;
		}

		GameObject messageContainer = WBTools.FindChildByName(_container, "Background/BottomMessageContainer");
		bool positive = _experienceChange > 0;

		_bottomMessage = Singleton<ResourceManager>.instance.InstantiateByName(positive ? "LEVEL_UPDATE_POPUP_BOTTOM_MESSAGE" : "LEVEL_UPDATE_POPUP_BOTTOM_MESSAGE_NEGATIVE", Vector3.zero, messageContainer);

		Dictionary<string, string> replacements = new Dictionary<string, string>
		{
			{ "{experience}", Mathf.Abs(_experienceChange).ToString() }
		};
		_SetText(_bottomMessage, "Label", Singleton<LanguageManager>.instance.GetById(positive ? "LEVEL_UPDATE_EXPERIENCE_GAINED" : "LEVEL_UPDATE_EXPERIENCE_LOST", replacements));
	}

	private void _AnimateLevel()
	{
		if (_levelRankInfo == null || !_ranked || _newExperience == _previousExperience)
		{
			return;
		}

		PlayerLevelManager levelManager = Singleton<PlayerLevelManager>.instance;
		_levelRankInfo.SetProgress(levelManager.GetLevelWithProgress(_previousExperience), levelManager.GetLevelWithProgress(_newExperience), _LEVEL_ANIMATION_DELAY);
	}

	// the bar passing into a higher level: a new wizard title is reached
	private void _HandleLevelChanged(float previousLevel, float newLevel)
	{
		if (newLevel > previousLevel)
		{
			new AudioEffect(AudioName.LEVEL_UP).Start();
		}
	}

	private NetPlayerAtStartup _FindStartup(uint netId)
	{
		foreach (NetPlayerAtStartup startup in _netPlayersAtStartup)
		{
			if (startup.netId == netId)
			{
				return startup;
			}
		}
		return null;
	}

	private PlayerRankStruct _FindRank(uint netId)
	{
		foreach (PlayerRankStruct playerRank in _allPlayerRanks)
		{
			if (playerRank.playerNetId == netId)
			{
				return playerRank;
			}
		}
		return null;
	}

	private static int _RankOrder(int rank)
	{
		return rank > 0 ? rank : int.MaxValue;
	}

	private static void _SetText(GameObject item, string childName, string text)
	{
		GameObject child = WBTools.FindChildByName(item, childName);
		if (child != null)
		{
			child.GetComponent<TextMeshProUGUI>().text = text;
		}
	}

	private void _HandleMenuItemSelected(SelectModel selectModel, string controllerId)
	{
		if (selectModel.id == OK)
		{
			_listSelect.select -= _HandleMenuItemSelected;

			new AudioEffect("SFX_MENU_CONFIRM").Start();
			Close();
		}
	}
}
