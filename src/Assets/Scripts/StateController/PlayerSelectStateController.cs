using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local battle: up to four players join with the keyboard or a controller (CONTINUE), pick a wizard and confirm.
/// When at least two players have picked, a picked player's CONTINUE moves on to the mode select with the players'
/// inputs and wizards in the game setup. Going back from the mode select brings the players back as they were.
/// </summary>
public class PlayerSelectStateController : AbstractMenuStateController
{
	private const string _MULTIPLAYER_LOCAL = "MULTIPLAYER_LOCAL";
	private const string _NEXT_STATE = "GAME_MODE_SELECT";

	private PlayerSelectComponent _playerSelect;
	private Dictionary<int, string> _previousControllerSetup;
	private bool _restorePlayers;
	private bool _leaving;

	public PlayerSelectStateController(string prevStateIn) : base(prevStateIn)
	{
		this._sceneName = "PlayerSelect";
	}

	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);

		if (this._gameSetup.gameType == null || this._gameSetup.gameType.type != _MULTIPLAYER_LOCAL)
		{
			this._gameSetup.gameType = Singleton<GameTypeAndModeManager>.instance.GetGameTypeModelByType(_MULTIPLAYER_LOCAL);
		}

		// coming back from the mode select: the players that went there take their places again
		this._restorePlayers = prevStateName == _NEXT_STATE && this._previousControllerSetup != null;

		if (this._gameSetup.inputs != null && this._gameSetup.inputs.Length > 0)
		{
			this._controller = this._gameSetup.inputs[0];
		}
		else
		{
			this._controller = "KEYBOARD";
		}

		this._gameSetup.retry = false;
		this._leaving = false;

		MonoBehaviourSingleton<ControllerManager>.instance.UnlockControllerSlots();

		this._StartMenuMusic();
	}

	public override void Disable(string nextStateName)
	{
		this._CleanupPlayerSelect();

		base.Disable(nextStateName);
	}

	public override void Cleanup()
	{
		this._CleanupPlayerSelect();

		base.Cleanup();
	}

	protected override void _OnStateLoaded()
	{
		base._OnStateLoaded();

		this._CleanupPlayerSelect();

		this._playerSelect = new PlayerSelectComponent();
		this._playerSelect.continueGame += new Action<Dictionary<int, string>, Dictionary<int, int>>(this._HandleContinueGame);
		this._playerSelect.playersChanged += new Action(this._HandlePlayersChanged);
		this._playerSelect.back += new Action(this._HandleBack);
		this._playerSelect.Init(this._gameSetup.selectedWizardIds);

		if (this._restorePlayers)
		{
			this._playerSelect.SetupSlotStates(this._previousControllerSetup);
		}

		this._restorePlayers = false;

		this._HandlePlayersChanged();
	}

	protected override void _HandleAction(string actionId, float value)
	{
		if (this._playerSelect == null)
		{
			return;
		}

		// the players' own input: join, leave, pick, confirm
		if (this._playerSelect.HandleInput(actionId, value))
		{
			return;
		}

		// the navigation menu (clicked)
		if (actionId == AbstractBricksStateController._CONTINUE && value > 0f)
		{
			if (this._playerSelect.canStartGame)
			{
				this._playerSelect.Continue();
			}
		}
		else if (actionId == AbstractBricksStateController._BACK && value > 0f)
		{
			this._GoBack();
		}
	}

	protected override void _GoBack()
	{
		if (this._leaving)
		{
			return;
		}

		this._leaving = true;
		this._previousControllerSetup = null;
		this._gameSetup.selectedWizardIds = null;

		base._GoBack();
	}

	private void _CleanupPlayerSelect()
	{
		if (this._playerSelect != null)
		{
			this._playerSelect.continueGame -= new Action<Dictionary<int, string>, Dictionary<int, int>>(this._HandleContinueGame);
			this._playerSelect.playersChanged -= new Action(this._HandlePlayersChanged);
			this._playerSelect.back -= new Action(this._HandleBack);
			this._playerSelect.Cleanup();
			this._playerSelect = null;
		}
	}

	private void _HandleContinueGame(Dictionary<int, string> controllerIds, Dictionary<int, int> wizardIds)
	{
		if (this._leaving || this._playerSelect == null || !this._playerSelect.canStartGame)
		{
			return;
		}

		this._leaving = true;

		// players in the order of their slots
		List<int> slots = new List<int>(controllerIds.Keys);
		slots.Sort();

		List<string> inputs = new List<string>();
		List<int> wizards = new List<int>();
		foreach (int slot in slots)
		{
			inputs.Add(controllerIds[slot]);
			wizards.Add(wizardIds[slot]);
			// the players' controllers keep their slots: losing one now is a disconnect
			MonoBehaviourSingleton<ControllerManager>.instance.LockControllerSlotById(controllerIds[slot]);
		}

		this._gameSetup.inputs = inputs.ToArray();
		this._gameSetup.wizardIds = wizards.ToArray();
		this._gameSetup.selectedWizardIds = new Dictionary<int, int>(wizardIds);
		this._gameSetup.gameMode = null;
		this._gameSetup.gameModes = null;
		this._previousControllerSetup = new Dictionary<int, string>(controllerIds);

		this._playerSelect.Disable();

		new LocalAudioEffect("SFX_GAME_START").Start();

		this._LeaveState(_NEXT_STATE, this._gameSetup);
	}

	private void _HandlePlayersChanged()
	{
		if (this._navigationMenu == null || this._playerSelect == null)
		{
			return;
		}

		NavigationMenuItem continueItem = this._navigationMenu.GetItem(AbstractBricksStateController._CONTINUE);
		if (continueItem != null)
		{
			continueItem.languageId = this._playerSelect.canStartGame ? "NAVIGATION_START_GAME" : "NAVIGATION_CONTINUE";
		}
	}

	private void _HandleBack()
	{
		this._GoBack();
	}
}
