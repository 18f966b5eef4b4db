/*
 * Runs a single-player character select screen where focus moves between one player slot and a
 * vertical list of buttons that subclasses add through _AddButton from their _Init hook. A single
 * index, _selectedButtonIndex, records focus: -1 means the player slot has it, and 0 or more names
 * a button. Every input, mouse and store handler changes that index and then calls
 * _UpdateSelected, which marks at most one button, relabels the continue item and toggles whether
 * the slot takes input. Enable must run before loading, because the load locks the controller it
 * picks; Cleanup unhooks slot and store events, and Disable unhooks the store event and disables
 * the slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractSingleCharacterSelectStateController : AbstractMenuStateController
{
	private SinglePlayerSelect _singlePlayerSlot;
	protected PlayerStats _playerStats;
	private List<SinglePlayerSelectButton> _buttons;
	protected GameObject _container;
	/// <summary>
	/// -1 means the player slot has focus; any other value is an index into _buttons and is kept
	/// within 0..Count-1 by the navigation handlers.
	/// </summary>
	private int _selectedButtonIndex;

	/// <summary>
	/// The slot and the button list are created once and reused on every load, so each load has to
	/// clear them and rewire their events.
	/// </summary>
	public AbstractSingleCharacterSelectStateController(string prevStateIn) : base(prevStateIn)
	{
		this._singlePlayerSlot = new SinglePlayerSelect();
		this._buttons = new List<SinglePlayerSelectButton>();
	}

	protected override void _OnStateLoaded()
	{
		// Cleanup runs first so that handlers from an earlier load are removed before the same
		// ones are added again, which keeps a reload from firing each event twice.
		this.Cleanup();
		MonoBehaviourSingleton<ControllerManager>.instance.UnlockControllerSlots();
		// _controller comes from Enable, so only the first setup input stays locked to this screen
		// while every other slot is released.
		MonoBehaviourSingleton<ControllerManager>.instance.LockControllerSlotById(this._controller);
		base._OnStateLoaded();
		GameObject element = UnityEngine.GameObject.Find("UI Root/Container");
		this._container = element;
		this._playerStats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS");
		SinglePlayerSelect singlePlayerSlot = this._singlePlayerSlot;
		GameObject gameObject = WBTools.FindChildByName(element, "PlayerSlot");
		// The saved chosenWizardId sets which character the slot shows first.
		singlePlayerSlot.Init(gameObject, this._controller, this._playerStats.chosenWizardId.value);
		this._singlePlayerSlot.characterSelected += new Action(this._HandleCharacterSelected);
		this._singlePlayerSlot.mouseOver += new Action(this._HandlePlayerSlotMouseOver);
		this._navigationMenu.GetItem(AbstractBricksStateController._CONTINUE).languageId = "NAVIGATION_SELECT";
		Singleton<DLCManager>.instance.returnFromStore += new Action(this._HandleReturnFromStore);
		// Buttons are cleared before _Init so that the subclass rebuilds the list from scratch,
		// and then focus starts on the slot.
		this._buttons.Clear();
		this._Init();
		this._selectedButtonIndex = -1;
		this._UpdateSelected();
	}

	public override void Enable(string prevStateName, object data)
	{
		base.Enable(prevStateName, data);
		// Only the first input of the game setup drives this screen; _HandleAction matches action
		// ids only against this controller.
		this._controller = this._gameSetup.inputs[0];
	}

	public override void Disable(string nextStateName)
	{
		if (Singleton<DLCManager>.exists)
		{
			Singleton<DLCManager>.instance.returnFromStore -= new Action(this._HandleReturnFromStore);
		}
		this._singlePlayerSlot.Disable();
		base.Disable(nextStateName);
	}

	public override void Cleanup()
	{
		this._singlePlayerSlot.characterSelected -= new Action(this._HandleCharacterSelected);
		this._singlePlayerSlot.mouseOver -= new Action(this._HandlePlayerSlotMouseOver);
		this._buttons.Clear();
		this._singlePlayerSlot.Cleanup();
		if (Singleton<DLCManager>.exists)
		{
			Singleton<DLCManager>.instance.returnFromStore -= new Action(this._HandleReturnFromStore);
		}
		base.Cleanup();
	}

	protected override void _CreateNavigationMenu()
	{
		this._navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_RED", "NAVIGATION_BACK", AbstractBricksStateController._BACK), "RIGHT");
		this._navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_YELLOW", "NAVIGATION_CONTINUE", AbstractBricksStateController._CONTINUE), "RIGHT");
		this._navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_YELLOW_RIGHT", "NAVIGATION_MORE_WIZARDS", "OPEN_STORE"), "LEFT");
	}

	protected void _AddButton(string languageId, Vector3 position, Action action)
	{
		SinglePlayerSelectButton singlePlayerSelectButton = new SinglePlayerSelectButton(languageId, position, this._container, action);
		singlePlayerSelectButton.click += new Action<SinglePlayerSelectButton>(this._HandleButtonClicked);
		singlePlayerSelectButton.mouseEnter += new Action<SinglePlayerSelectButton>(this._HandleButtonMouseEnter);
		this._buttons.Add(singlePlayerSelectButton);
	}

	protected virtual void _Init()
	{
	}

	/// <summary>
	/// Clears every button and then chooses between slot focus and button focus; this keeps at most
	/// one button marked and the slot's input flag opposite to button focus.
	/// </summary>
	private void _UpdateSelected()
	{
		foreach (SinglePlayerSelectButton current in this._buttons)
		{
			current.selected = false;
		}
		// While the slot is tweening, focus is forced back to the slot even if a button was
		// requested, so a button cannot be pressed during the animation.
		if (this._selectedButtonIndex < 0 || this._singlePlayerSlot.tweenActive)
		{
			this._selectedButtonIndex = -1;
			this._navigationMenu.GetItem(AbstractBricksStateController._CONTINUE).languageId = "NAVIGATION_SELECT";
			this._singlePlayerSlot.acceptInput = true;
		}
		else
		{
			this._navigationMenu.GetItem(AbstractBricksStateController._CONTINUE).languageId = "NAVIGATION_CONTINUE";
			this._singlePlayerSlot.acceptInput = false;
			this._buttons[this._selectedButtonIndex].selected = true;
		}
	}

	protected int _GetSelectedWizard()
	{
		return this._singlePlayerSlot.GetCharacterModel().wizardId;
	}

	private void _HandleButtonMouseEnter(SinglePlayerSelectButton button)
	{
		// IndexOf gives -1 for a button that is not in the list, and that hands focus back to the
		// slot.
		this._selectedButtonIndex = this._buttons.IndexOf(button);
		this._UpdateSelected();
	}

	private void _HandleButtonClicked(SinglePlayerSelectButton button)
	{
		button.Pressed();
	}

	private void _HandlePlayerSlotMouseOver()
	{
		this._selectedButtonIndex = -1;
		this._UpdateSelected();
	}

	protected virtual void _HandleCharacterSelected()
	{
		// After the slot reports a pick, focus moves one step down, so from the slot (-1) it lands
		// on the first button (0).
		this._selectedButtonIndex++;
		this._UpdateSelected();
	}

	private void _HandleReturnFromStore()
	{
		this._selectedButtonIndex = -1;
		this._UpdateSelected();
	}

	protected override void _HandleAction(string actionId, float value)
	{
		base._HandleAction(actionId, value);
		// Action ids are the action name joined to the controller id, so with controller
		// "KEYBOARD" this matches "DOWNKEYBOARD".
		if (actionId == "DOWN" + this._controller && value > 0f)
		{
			// The sound plays only when moving between buttons, not on the first step out of the
			// slot.
			if (this._selectedButtonIndex >= 0)
			{
				AbstractBricksStateController.PlayMenuSelectSound();
			}
			this._selectedButtonIndex++;
			// Clamps at the last button: with 3 buttons, index 2 becomes 3 and is set back to 2.
			if (this._selectedButtonIndex >= this._buttons.Count)
			{
				this._selectedButtonIndex = this._buttons.Count - 1;
			}
			this._UpdateSelected();
		}
		if (actionId == "UP" + this._controller && value > 0f)
		{
			this._selectedButtonIndex--;
			AbstractBricksStateController.PlayMenuSelectSound();
			// Clamps at -1 so that moving up from the slot keeps focus on the slot; the sound
			// still plays.
			if (this._selectedButtonIndex < -1)
			{
				this._selectedButtonIndex = -1;
			}
			this._UpdateSelected();
		}
		if (actionId == AbstractBricksStateController._CONTINUE + this._controller && value > 0f)
		{
			// Continue presses the focused button, or else asks the slot to confirm its current
			// character.
			if (this._selectedButtonIndex >= 0)
			{
				this._buttons[this._selectedButtonIndex].Pressed();
			}
			else
			{
				this._singlePlayerSlot.SelectCurrent(this._controller);
			}
		}
		if (actionId == "OPEN_STORE" + this._controller && value > 0f)
		{
			Singleton<DLCManager>.instance.OpenStore();
		}
	}
}
