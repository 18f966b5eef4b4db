/*
 * A two-step menu where the player first picks a world, called the mode, in one scroll panel and
 * then a difficulty in a second panel, after which a random game mode matching both is started.
 * _selectedMode switches between the steps: null means the mode panel is active, and a value means
 * the difficulty panel is active; _Update enables the panels and relabels continue to match. Both
 * lists end with a made-up "ANY" entry that widens the match to all worlds or all game mode types.
 * GameModeSelectStateData passed to Enable restores an earlier mode and difficulty by id, the
 * chosen indices stay on the controller between visits until a back-out resets them, and Disable
 * unhooks and cleans up both panels.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;

public class GameModeSelectStateController : AbstractMenuStateController
{
	private ScrollPanelComponent _difficultyScrollPanel;
	private ScrollPanelComponent _modeScrollPanel;
	private SelectModel _selectedDifficulty;
	private SelectModel _selectedMode;
	/// <summary>
	/// Set only when Enable receives restore data, and cleared in Disable so that a later plain
	/// visit does not restore stale choices.
	/// </summary>
	private GameModeSelectStateData _modeSelectStateData;
	private int _selectedDifficultyIndex;
	private int _selectedModeIndex;

	public GameModeSelectStateController(string prevStateIn) : base(prevStateIn)
	{
		this._sceneName = "ModeSelect";
		this._selectedDifficultyIndex = 0;
		this._selectedModeIndex = 0;
	}

	protected override void _OnStateLoaded()
	{
		base._OnStateLoaded();
		List<SelectModel> list = new List<SelectModel>();
		list.AddRange(this._gameSetup.gameType.worlds);
		// The added "ANY" world sits after all real worlds, so its index equals worlds.Count.
		list.Add(new WorldModel("ANY", "ANY", "ANY", null, 0));
		// Each panel gets its own copy of the setup's input ids.
		List<string> value = new List<string>(this._gameSetup.inputs);
		if (this._modeSelectStateData != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].id == this._modeSelectStateData.mode)
				{
					this._selectedModeIndex = i;
					break;
				}
			}
		}
		// An index that points at the "ANY" entry falls back to world 0: with 3 worlds, index 3
		// uses worlds[0] for the first background and difficulty list.
		int index = (this._selectedModeIndex < this._gameSetup.gameType.worlds.Count) ? this._selectedModeIndex : 0;
		WorldModel worldModel = this._gameSetup.gameType.worlds[index] as WorldModel;
		// The starting background comes from the first game mode of that world.
		GameModeModel gameModeModel = worldModel.gameModes[0] as GameModeModel;
		this._backgroundController.SetBackgroundsFactory(gameModeModel.menuBackgroundFactory);
		List<SelectModel> list2 = this._GetDifficultiesForWorld(worldModel);
		if (this._modeSelectStateData != null)
		{
			for (int j = 0; j < list2.Count; j++)
			{
				if (list2[j].id == this._modeSelectStateData.difficulty)
				{
					this._selectedDifficultyIndex = j;
					break;
				}
			}
		}
		this._modeScrollPanel = new ScrollPanelComponent(GameObject.Find("UI Root/Container/Content/ModePanel"), list, typeof(ModeScrollPanelItemRenderer), Singleton<InputActionManager>.instance.inputLayer, this._selectedModeIndex, value, "VERTICAL", 2000, true, true);
		this._modeScrollPanel.mouseOver += new Action(this._HandleModeMouseOver);
		this._modeScrollPanel.selected += new Action<SelectModel, int, string>(this._HandleModeSelected);
		this._modeScrollPanel.change += new Action<SelectModel, int>(this._HandleModeChanged);
		this._difficultyScrollPanel = new ScrollPanelComponent(GameObject.Find("UI Root/Container/Content/DifficultyPanel"), list2, typeof(DifficultyScollPanelItemRenderer), Singleton<InputActionManager>.instance.inputLayer, this._selectedDifficultyIndex, value, "VERTICAL", 2000, true, true);
		this._difficultyScrollPanel.mouseOver += new Action(this._HandleDifficultyMouseOver);
		this._difficultyScrollPanel.selected += new Action<SelectModel, int, string>(this._HandleDifficultySelected);
		this._difficultyScrollPanel.change += new Action<SelectModel, int>(this._HandleDifficultyChanged);
		if (!MonoBehaviourSingleton<AudioManager>.instance.musicPlaying)
		{
			new MusicPlayEffect("MUSIC_MENU_2", "MUSIC", 1f, true, 0f).Start();
		}
		// Sets the first panel state without a sound; _UpdateBackground may then replace the
		// background once the panels exist.
		this._Update(false);
		this._UpdateBackground();
	}

	public override void Enable(string prevStateName, object data = null)
	{
		// Restore data wraps the real setup, so only the wrapped setup reaches the base Enable.
		if (data is GameModeSelectStateData)
		{
			this._modeSelectStateData = (GameModeSelectStateData)data;
			base.Enable(prevStateName, this._modeSelectStateData.gameSetupData);
		}
		else
		{
			base.Enable(prevStateName, data);
		}
		this._controller = this._gameSetup.inputs[0];
		this._StartMenuMusic();
		// Back returns to the online or local player select, depending on game type.
		if (this._gameSetup.gameType.type == "MULTIPLAYER_ONLINE")
		{
			this._prevState = "ONLINE_PLAYER_SELECT";
		}
		else
		{
			this._prevState = "PLAYER_SELECT";
		}
	}

	public override void Disable(string nextStateName)
	{
		if (this._difficultyScrollPanel != null)
		{
			this._difficultyScrollPanel.mouseOver -= new Action(this._HandleDifficultyMouseOver);
			this._difficultyScrollPanel.selected -= new Action<SelectModel, int, string>(this._HandleDifficultySelected);
			this._difficultyScrollPanel.change -= new Action<SelectModel, int>(this._HandleDifficultyChanged);
			this._difficultyScrollPanel.Cleanup();
			this._difficultyScrollPanel = null;
		}
		if (this._modeScrollPanel != null)
		{
			this._modeScrollPanel.mouseOver -= new Action(this._HandleModeMouseOver);
			this._modeScrollPanel.selected -= new Action<SelectModel, int, string>(this._HandleModeSelected);
			this._modeScrollPanel.change -= new Action<SelectModel, int>(this._HandleModeChanged);
			this._modeScrollPanel.Cleanup();
			this._modeScrollPanel = null;
		}
		this._modeSelectStateData = null;
		this._selectedDifficulty = null;
		this._selectedMode = null;
		base.Disable(nextStateName);
	}

	/// <summary>
	/// Builds one difficulty per distinct game mode type in first-seen order, plus a trailing
	/// "ANY": types A, B, A give A, B, ANY. For the "ANY" world the types come from every world,
	/// and explanation ids are kept only when a specific world is shown.
	/// </summary>
	private List<SelectModel> _GetDifficultiesForWorld(WorldModel world)
	{
		List<SelectModel> list = new List<SelectModel>();
		List<SelectModel> list2 = new List<SelectModel>();
		if (world.type == "ANY")
		{
			foreach (WorldModel current in this._gameSetup.gameType.worlds)
			{
				list.AddRange(current.gameModes);
			}
		}
		else
		{
			list.AddRange(world.gameModes);
		}
		foreach (GameModeModel gameModeModel in list)
		{
			bool flag = false;
			foreach (SelectModel current2 in list2)
			{
				if (current2.id == gameModeModel.type)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				string explanationId = null;
				if (world.type != "ANY")
				{
					explanationId = gameModeModel.explanationId;
				}
				list2.Add(new DifficultyModel(explanationId, gameModeModel.type, string.Empty, null));
			}
		}
		list2.Add(new DifficultyModel(null, "ANY", string.Empty, null));
		return list2;
	}

	/// <summary>
	/// Gathers game modes whose type matches the difficulty id, from one world or, for the "ANY"
	/// world, from all worlds.
	/// </summary>
	private List<GameModeModel> _GetGameModesForWorld(WorldModel world, SelectModel difficulty)
	{
		List<GameModeModel> list = new List<GameModeModel>();
		if (world.type == "ANY")
		{
			foreach (WorldModel current in this._gameSetup.gameType.worlds)
			{
				list.AddRange(current.GetGameModesByType(difficulty.id));
			}
		}
		else
		{
			list.AddRange(world.GetGameModesByType(difficulty.id));
		}
		return list;
	}

	private void _Update(bool playSoundSelect = true)
	{
		// The old enabled states are captured so that the sound plays only when the active panel
		// actually switches.
		bool enabled = this._difficultyScrollPanel.enabled;
		bool enabled2 = this._modeScrollPanel.enabled;
		this._difficultyScrollPanel.enabled = (this._selectedMode != null);
		this._modeScrollPanel.enabled = (this._selectedMode == null);
		if (playSoundSelect && (enabled != this._difficultyScrollPanel.enabled || enabled2 != this._modeScrollPanel.enabled))
		{
			AbstractBricksStateController.PlayMenuSelectSound();
		}
		if (this._selectedMode != null)
		{
			if (this._gameSetup.gameType.type == "MULTIPLAYER_ONLINE")
			{
				this._navigationMenu.GetItem(AbstractBricksStateController._CONTINUE).languageId = "NAVIGATION_CONTINUE";
			}
			else
			{
				this._navigationMenu.GetItem(AbstractBricksStateController._CONTINUE).languageId = "NAVIGATION_START_GAME";
			}
		}
		else
		{
			this._navigationMenu.GetItem(AbstractBricksStateController._CONTINUE).languageId = "NAVIGATION_NEXT";
		}
	}

	private void _UpdateBackground()
	{
		WorldModel world = this._modeScrollPanel.selectedValue as WorldModel;
		List<GameModeModel> list = this._GetGameModesForWorld(world, this._difficultyScrollPanel.selectedValue);
		// The background changes only when exactly one game mode matches and it has a factory;
		// otherwise the current background stays.
		if (list.Count == 1 && list[0].menuBackgroundFactory != null)
		{
			this._backgroundController.SetBackgroundsFactory(list[0].menuBackgroundFactory);
		}
	}

	private void _Continue(WorldModel selectedWorld, SelectModel difficulty)
	{
		this._gameSetup.gameModes = this._GetGameModesForWorld(selectedWorld, difficulty);
		// Random.Range with int bounds excludes the upper bound, so with 3 matching modes the
		// index is 0, 1 or 2.
		this._gameSetup.gameMode = this._gameSetup.gameModes[UnityEngine.Random.Range(0, this._gameSetup.gameModes.Count)];
		// The played world comes from the chosen game mode, so picking "ANY" still yields a real
		// world, while selectedWorld records the "ANY" choice itself.
		this._gameSetup.world = this._gameSetup.gameMode.parentWorld;
		this._gameSetup.selectedWorld = selectedWorld.type;
		this._gameSetup.selectedType = difficulty.id;
		new MusicStopEffect(null, true).Start();
		new LocalAudioEffect(this._gameSetup.world.type + "_SFX_START_STINGER", 1f, 0f, 1f, false, false, true).Start();
		// Both panels are turned off so that no further selection fires while the state is being
		// left.
		this._modeScrollPanel.enabled = false;
		this._difficultyScrollPanel.enabled = false;
		this._LeaveState(this._gameSetup.gameType.startState, this._gameSetup);
	}

	private void _HandleDifficultyMouseOver()
	{
		// Hovering the difficulty panel confirms the mode panel's current item, with the keyboard
		// id as the selecting controller.
		this._modeScrollPanel.SelectCurrent("KEYBOARD");
	}

	/// <summary>
	/// Hovering the mode panel returns to the first step and clears both choices.
	/// </summary>
	private void _HandleModeMouseOver()
	{
		this._selectedDifficulty = null;
		this._selectedMode = null;
		this._Update(true);
	}

	protected override void _HandleAction(string actionId, float value)
	{
		if (actionId == AbstractBricksStateController._BACK && value > 0f)
		{
			// Back first leaves the difficulty step; only from the mode step does it reset both
			// indices and leave the state.
			if (this._selectedMode != null)
			{
				this._selectedMode = null;
				this._Update(true);
			}
			else
			{
				this._selectedModeIndex = 0;
				this._selectedDifficultyIndex = 0;
				this._GoBack();
			}
		}
		if (actionId == AbstractBricksStateController._CONTINUE + this._controller && value > 0f)
		{
			if (this._selectedMode == null)
			{
				this._modeScrollPanel.SelectCurrent(this._controller);
			}
			else
			{
				this._difficultyScrollPanel.SelectCurrent(this._controller);
			}
		}
		// Left and right are accepted from every setup input, not only _controller; right confirms
		// the highlighted mode without pressing continue, and left returns to the mode step.
		string[] inputs = this._gameSetup.inputs;
		for (int i = 0; i < inputs.Length; i++)
		{
			string text = inputs[i];
			if (actionId == "LEFT" + text && value > 0f)
			{
				this._selectedMode = null;
				this._Update(true);
			}
			if (actionId == "RIGHT" + text && value > 0f)
			{
				this._selectedMode = this._modeScrollPanel.selectedValue;
				this._selectedModeIndex = this._modeScrollPanel.selectedIndex;
				this._Update(true);
			}
		}
	}

	private void _HandleDifficultySelected(SelectModel obj, int index, string controllerId)
	{
		// Selections from controllers rejected by _CheckControllerAllowed are ignored.
		if (!this._CheckControllerAllowed(controllerId))
		{
			return;
		}
		this._selectedDifficulty = obj;
		this._selectedDifficultyIndex = index;
		// _selectedMode holds an entry of the mode list, and every entry there, including the
		// added "ANY", is a WorldModel.
		WorldModel selectedWorld = (WorldModel)this._selectedMode;
		this._Continue(selectedWorld, this._selectedDifficulty);
	}

	private void _HandlePopupClosed(BasePopup popup)
	{
		// Detaches from the popup's close event before cleaning it up, so the handler does not run
		// again for the same popup.
		popup.close -= new Action<BasePopup>(this._HandlePopupClosed);
		popup.Cleanup();
	}

	private void _HandleModeSelected(SelectModel obj, int index, string controllerId)
	{
		this._selectedModeIndex = index;
		this._selectedMode = obj;
		this._Update(true);
	}

	private void _HandleDifficultyChanged(SelectModel obj, int selectedIndex)
	{
		AbstractBricksStateController.PlayMenuSelectSound();
		this._UpdateBackground();
	}

	private void _HandleModeChanged(SelectModel obj, int selectedIndex)
	{
		AbstractBricksStateController.PlayMenuSelectSound();
		WorldModel world = this._modeScrollPanel.selectedValue as WorldModel;
		// A new mode highlight rebuilds the difficulty list for that world before the background
		// is checked against it.
		this._difficultyScrollPanel.SetItems(this._GetDifficultiesForWorld(world));
		this._UpdateBackground();
	}
}
