using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The settings screen: a list of settings (music on/off, sound effects on/off, quality LOW/MEDIUM/HIGH).
/// UP / DOWN choose a setting, CONTINUE, LEFT and RIGHT change it; a change takes effect at once and is saved
/// with the user's PlayerStats, so it lasts. Back returns to the previous state.
/// </summary>
public class SettingsStateController : AbstractMenuStateController
{
	public const string MUSIC = "MUSIC";
	public const string SFX = "SFX";
	public const string QUALITY = "QUALITY";

	private List<SettingsItemSelectModel> _settingsItems;
	private List<GameObject> _itemSkins;
	private List<MouseEventHandler> _itemMouseEventHandlers;
	private List<Action> _itemMouseEnterHandlers;
	private List<Action> _itemClickHandlers;
	private PlayerStats _playerStats;
	private int _selectedIndex;

	private const float _ITEM_SPACING = 90f;

	/// <param name="settingsItemsIn">The settings to show (ids MUSIC, SFX, QUALITY); null for all of them.</param>
	public SettingsStateController(string prevStateIn, List<SettingsItemSelectModel> settingsItemsIn = null) : base(prevStateIn)
	{
		_sceneName = "Settings";

		_settingsItems = settingsItemsIn;
		if (_settingsItems == null)
		{
			_settingsItems = new List<SettingsItemSelectModel>();
			_settingsItems.Add(new SettingsItemSelectModel(MUSIC, "SETTINGS_MUSIC", ResourceName.MUSIC_ICON));
			_settingsItems.Add(new SettingsItemSelectModel(SFX, "SETTINGS_SFX", ResourceName.SFX_ICON));
			_settingsItems.Add(new SettingsItemSelectModel(QUALITY, "SETTINGS_QUALITY", ResourceName.QUALITY_ICON));
		}

		_itemSkins = new List<GameObject>();
		_itemMouseEventHandlers = new List<MouseEventHandler>();
		_itemMouseEnterHandlers = new List<Action>();
		_itemClickHandlers = new List<Action>();
	}

	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);

		_controller = (_gameSetup.inputs != null && _gameSetup.inputs.Length > 0) ? _gameSetup.inputs[0] : null;
		_selectedIndex = 0;
		_StartMenuMusic();
	}

	public override void Disable(string nextStateName)
	{
		_CleanupItems();
		_playerStats = null;

		base.Disable(nextStateName);
	}

	protected override void _OnStateLoaded()
	{
		base._OnStateLoaded();

		_playerStats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS");

		GameObject container = GameObject.Find("UI Root/Container");
		GameObject list = container.FindChildByName("SettingsList");

		_CleanupItems();
		for (int i = 0; i < _settingsItems.Count; i++)
		{
			SettingsItemSelectModel item = _settingsItems[i];

			GameObject skin = Singleton<ResourceManager>.instance.InstantiateByName(_GetItemResource(item.id), Vector3.zero, list);
			skin.name = "Setting_" + item.id;
			skin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -i * _ITEM_SPACING);
			skin.FindChildByName("Label").GetComponent<TextMeshProUGUI>().text = LanguageManager.Gets(item.name);
			if (!string.IsNullOrEmpty(item.iconResourceName))
			{
				Singleton<ResourceManager>.instance.InstantiateByName(item.iconResourceName, Vector3.zero, skin.FindChildByName("IconContainer"));
			}

			int index = i;
			Action mouseEnterHandler = delegate() { _HandleItemMouseEnter(index); };
			Action clickHandler = delegate() { _HandleItemClicked(index); };
			MouseEventHandler mouseEventHandler = skin.AddComponent<MouseEventHandler>();
			mouseEventHandler.mouseEnter += mouseEnterHandler;
			mouseEventHandler.click += clickHandler;
			_itemMouseEventHandlers.Add(mouseEventHandler);
			_itemMouseEnterHandlers.Add(mouseEnterHandler);
			_itemClickHandlers.Add(clickHandler);

			_itemSkins.Add(skin);
		}

		_UpdateItems();
	}

	protected override void _CreateNavigationMenu()
	{
		_navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_RED", "NAVIGATION_BACK", _BACK), "RIGHT");
		_navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_YELLOW", "NAVIGATION_CHANGE", _CONTINUE), "RIGHT");
	}

	protected override void _HandleAction(string actionId, float value)
	{
		base._HandleAction(actionId, value);

		if (value <= 0f || _itemSkins.Count == 0)
		{
			return;
		}

		if (actionId == "UP" + _controller)
		{
			_MoveSelection(-1);
		}
		else if (actionId == "DOWN" + _controller)
		{
			_MoveSelection(1);
		}
		else if (actionId == "LEFT" + _controller)
		{
			_ChangeSetting(_settingsItems[_selectedIndex].id, -1);
		}
		else if (actionId == "RIGHT" + _controller || actionId == _CONTINUE + _controller)
		{
			_ChangeSetting(_settingsItems[_selectedIndex].id, 1);
		}
	}

	private void _MoveSelection(int direction)
	{
		int index = Math.Max(0, Math.Min(_itemSkins.Count - 1, _selectedIndex + direction));
		if (index != _selectedIndex)
		{
			_selectedIndex = index;
			PlayMenuSelectSound();
			_UpdateItems();
		}
	}

	private void _ChangeSetting(string id, int direction)
	{
		if (_playerStats == null)
		{
			return;
		}

		switch (id)
		{
			case MUSIC:
				_playerStats.musicOn = !_playerStats.musicOn;
				MonoBehaviourSingleton<AudioManager>.instance.musicMuted = !_playerStats.musicOn;
				break;

			case SFX:
				_playerStats.sfxOn = !_playerStats.sfxOn;
				MonoBehaviourSingleton<AudioManager>.instance.sfxMuted = !_playerStats.sfxOn;
				MonoBehaviourSingleton<AudioManager>.instance.ambientMuted = !_playerStats.sfxOn;
				break;

			case QUALITY:
				List<string> profiles = Singleton<QualitySettingsManager>.instance.profileNames;
				if (profiles.Count == 0)
				{
					return;
				}
				int current = profiles.IndexOf(_playerStats.qualityProfile);
				int next = current < 0 ? profiles.Count - 1 : (current + direction + profiles.Count) % profiles.Count;
				_playerStats.qualityProfile = profiles[next];
				Singleton<QualitySettingsManager>.instance.SetQualityProfile(_playerStats.qualityProfile);
				break;

			default:
				return;
		}

		new AudioEffect("SFX_MENU_CONFIRM").Start();
		_UpdateItems();

		Singleton<SaveDataManager>.instance.SaveUser(MonoBehaviourSingleton<UserManager>.instance.currentUser);
	}

	private void _UpdateItems()
	{
		for (int i = 0; i < _itemSkins.Count; i++)
		{
			GameObject skin = _itemSkins[i];
			skin.FindChildByName("Selected").SetActive(i == _selectedIndex);
			skin.FindChildByName("Value").GetComponent<TextMeshProUGUI>().text = _GetValueText(_settingsItems[i].id);
		}
	}

	private string _GetValueText(string id)
	{
		if (_playerStats == null)
		{
			return string.Empty;
		}

		switch (id)
		{
			case MUSIC:
				return LanguageManager.Gets(_playerStats.musicOn ? "SETTINGS_ON" : "SETTINGS_OFF");
			case SFX:
				return LanguageManager.Gets(_playerStats.sfxOn ? "SETTINGS_ON" : "SETTINGS_OFF");
			case QUALITY:
				return LanguageManager.Gets("SETTINGS_QUALITY_" + _playerStats.qualityProfile);
		}

		return string.Empty;
	}

	private string _GetItemResource(string id)
	{
		if (id == QUALITY)
		{
			return ResourceName.SETTINGS_LIST_MULTIPLE_ITEM;
		}
		return ResourceName.SETTINGS_LIST_TOGGLE_ITEM;
	}

	private void _CleanupItems()
	{
		for (int i = 0; i < _itemMouseEventHandlers.Count; i++)
		{
			if (_itemMouseEventHandlers[i] != null)
			{
				_itemMouseEventHandlers[i].mouseEnter -= _itemMouseEnterHandlers[i];
				_itemMouseEventHandlers[i].click -= _itemClickHandlers[i];
			}
		}
		_itemMouseEventHandlers.Clear();
		_itemMouseEnterHandlers.Clear();
		_itemClickHandlers.Clear();

		foreach (GameObject skin in _itemSkins)
		{
			if (skin != null)
			{
				GameObject.Destroy(skin);
			}
		}
		_itemSkins.Clear();
	}

	private void _HandleItemMouseEnter(int index)
	{
		if (index != _selectedIndex)
		{
			_selectedIndex = index;
			PlayMenuSelectSound();
			_UpdateItems();
		}
	}

	private void _HandleItemClicked(int index)
	{
		_selectedIndex = index;
		_ChangeSetting(_settingsItems[index].id, 1);
	}
}
