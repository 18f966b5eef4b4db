using System;
using UnityEngine;

/// <summary>
/// Base of the menu screens. Keeps the GameSetupData handed from state to state (a state entered without one,
/// e.g. going back, keeps the one it had), the controller steering the menu, and the state to go back to.
/// When the scene is loaded it makes the menu's input layer, the navigation menu (button prompts at the bottom,
/// which can be clicked) and the animated background. Back goes to the previous state.
/// </summary>
public abstract class AbstractMenuStateController : AbstractBricksStateController
{
	private const string _MENU_MUSIC = "MUSIC_MENU_2";

	protected GameSetupData _gameSetup;
	protected string _prevState;
	protected string _controller;
	protected NavigationMenu _navigationMenu;
	protected BackgroundController _backgroundController;
	protected InputActionLayer _inputLayer;

	private bool _stateLoaded;
	private bool _menuMusicRequested;

	public AbstractMenuStateController(string prevStateIn)
	{
		this._prevState = prevStateIn;
	}

	//=========== Lifecycle methods -START

	public override void Enable(string prevStateName, object data = null)
	{
		if (data is GameSetupData)
		{
			this._gameSetup = (GameSetupData)data;
		}
		else if (this._gameSetup == null)
		{
			this._gameSetup = new GameSetupData();
		}

		this._stateLoaded = false;
		this._menuMusicRequested = false;

		base.Enable(prevStateName, data);
	}

	public override void Disable(string nextStateName)
	{
		this._stateLoaded = false;
		this._menuMusicRequested = false;

		this._CleanupMenu();

		base.Disable(nextStateName);
	}

	public override void Cleanup()
	{
		this._CleanupMenu();

		base.Cleanup();
	}

	public override void UpdateController()
	{
		base.UpdateController();

		if (!this._stateLoaded)
		{
			return;
		}

		// menu music the state asked for starts once the state is shown, unless the state started music of its own
		if (this._menuMusicRequested)
		{
			this._menuMusicRequested = false;
			if (!MonoBehaviourSingleton<AudioManager>.instance.musicPlaying)
			{
				new MusicPlayEffect(_MENU_MUSIC, "MUSIC", 1f, true).Start();
			}
		}

		this._HandleUpdate();
	}

	protected override void _OnStateLoaded()
	{
		base._OnStateLoaded();

		this._CleanupMenu();

		this._inputLayer = Singleton<InputActionManager>.instance.GetNewInputLayer();
		this._inputLayer.action += this._HandleInput;

		GameObject uiRoot = GameObject.Find("UI Root");
		if (uiRoot == null)
		{
			uiRoot = new GameObject("UI Root");
		}

		this._navigationMenu = new NavigationMenu(this._controller, uiRoot);
		this._navigationMenu.action += this._HandleInput;
		this._CreateNavigationMenu();

		GameObject backgroundObject = new GameObject();
		backgroundObject.name = "BackgroundController";
		this._backgroundController = backgroundObject.AddComponent<BackgroundController>();

		this._stateLoaded = true;
	}

	//=========== Lifecycle methods -END

	/// <summary>
	/// Adds the button prompts of the navigation menu; by default back and continue.
	/// </summary>
	protected virtual void _CreateNavigationMenu()
	{
		this._navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_RED", "NAVIGATION_BACK", AbstractBricksStateController._BACK), "RIGHT");
		this._navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_YELLOW", "NAVIGATION_CONTINUE", AbstractBricksStateController._CONTINUE), "RIGHT");
	}

	/// <summary>
	/// Makes sure menu music plays in this state (started when the state is shown, if no music is playing then).
	/// </summary>
	protected void _StartMenuMusic()
	{
		this._menuMusicRequested = true;
	}

	/// <summary>
	/// Called every frame once the state is shown.
	/// </summary>
	protected virtual void _HandleUpdate()
	{
	}

	/// <summary>
	/// Handles the actions of the input and of the navigation menu; by default back (of the menu's controller) goes back.
	/// </summary>
	protected virtual void _HandleAction(string actionId, float value)
	{
		if (actionId == AbstractBricksStateController._BACK + this._controller && value > 0f)
		{
			this._GoBack();
		}
	}

	protected virtual void _GoBack()
	{
		new AudioEffect("SFX_MENU_CANCEL").Start();
		this._LeaveState(this._prevState, this._gameSetup);
	}

	/// <summary>
	/// Whether the controller may make a choice in this menu: a controller of a signed in user.
	/// </summary>
	protected virtual bool _CheckControllerAllowed(string controllerID)
	{
		return MonoBehaviourSingleton<UserManager>.instance.IsControllerConnected(controllerID);
	}

	private void _CleanupMenu()
	{
		if (this._inputLayer != null)
		{
			this._inputLayer.action -= this._HandleInput;
			if (Singleton<InputActionManager>.exists)
			{
				Singleton<InputActionManager>.instance.ClearInputLayer(this._inputLayer);
			}
			this._inputLayer = null;
		}

		if (this._navigationMenu != null)
		{
			this._navigationMenu.action -= this._HandleInput;
			this._navigationMenu.Cleanup();
			this._navigationMenu = null;
		}

		if (this._backgroundController != null)
		{
			GameObject.Destroy(this._backgroundController.gameObject);
			this._backgroundController = null;
		}
	}

	private void _HandleInput(string actionId, float value)
	{
		this._HandleAction(actionId, value);
	}
}
