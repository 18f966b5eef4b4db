/*
 * Drives the main menu state. Once the scene loads, it wraps the seven menu objects in
 * MainMenuItem instances and moves a single highlighted index with directional input or mouse
 * hover. On a continue action or a click, it routes the chosen entry to a popup, the store or
 * another state, along with a GameSetupData. Item order in _items must match the index constants,
 * because both navigation and _Continue work on indices alone. Entering online play may start an
 * asynchronous online check. The _checkingOnline, _onlineChecked and _onlineAllowed flags let the
 * state-change hook and the check callback settle it in whichever order they arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController: AbstractMenuStateController {
	public MainMenuController( string prevStateName ): base( prevStateName ) {
		_sceneName = "MainMenu";

		// Continue actions are matched per id, so the id that pressed continue becomes the single
		// input stored in the game setup.
		_controllerIds = new string[] {
			"CONTROLLER_1",
			"CONTROLLER_2",
			"CONTROLLER_3",
			"CONTROLLER_4",
			"KEYBOARD"
		};
	}

	/// <summary>
	/// Positions in _items, fixed by the creation order in _OnStateLoaded.
	/// </summary>
	private const int _LOCAL = 0;
	private const int _SINGLE_PLAYER = 1;
	private const int _ONLINE = 2;
	private const int _SHOP = 3;
	private const int _HELP = 4;
	private const int _SETTINGS = 5;
	private const int _QUIT = 6;

	private int _selectedIndex;
	/// <summary>
	/// Index held before the last directional move; only read when moving vertically away from
	/// Quit.
	/// </summary>
	private int _prevSelectedIndex;
	private List<MainMenuItem> _items;
	private MainMenuItem _selectedItem;
	private string[] _controllerIds;

	private ExplanationOverviewPopup _explanationPopup;
	private MessagePopup _messagePopup;
	private ConfirmPopup _confirmPopup;

	/// <summary>
	/// Set while an online check started by _CheckOnlineAllowed is still waiting to be settled by
	/// the callback and the state-change hook.
	/// </summary>
	private bool _checkingOnline;
	private bool _onlineChecked;
	private bool _onlineAllowed;

	/// <summary>
	/// Static, so it survives across controller instances: only the first menu load of the process
	/// plays MUSIC_MENU_1.
	/// </summary>
	private static bool _FIRST_RUN = true;
	public override void Enable( string prevStateName, object data = null ) {
		base.Enable( prevStateName, data );

		InputViewManager.instance.autoUpdate = true;

		// Input defaults to the keyboard each time the menu is entered.
		_controller = "KEYBOARD";
		_StartMenuMusic();
	}

	public override void Disable( string nextStateName ) {
		// Items are cleaned before the list is dropped so their mouse handlers stop calling into
		// this controller.
		_selectedItem = null;
		
		if ( _items != null ) {
			foreach ( MainMenuItem item in _items ) {
				item.Cleanup();
			}
		}
		_items = null;

		_CleanupExplanationPopup();
		_CleanupMessagePopup();
		_CleanupConfirmPopup();

		base.Disable( nextStateName );
	}

	protected override void _OnStateLoaded() {
		base._OnStateLoaded();
		
		ControllerManager.instance.UnlockControllerSlots();
		
		// Creation order fixes each item's index and must stay in step with the _LOCAL to _QUIT
		// constants.
		_items = new List<MainMenuItem>();
		_CreateMenuItem( "UI Root/Container/LocalBattle" );
		_CreateMenuItem( "UI Root/Container/SinglePlayer" );
		_CreateMenuItem( "UI Root/Container/OnlineBattle" );
		_CreateMenuItem( "UI Root/Container/Shop" );
		_CreateMenuItem( "UI Root/Container/Help" );
		_CreateMenuItem( "UI Root/Container/Settings" );
		_CreateMenuItem( "UI Root/Container/QuitButton" );

		// All items start deselected without sound, then _UpdateSelected highlights the current
		// index instantly; for a new controller that index is 0.
		foreach ( MainMenuItem item in _items ) {
			_DeSelectItem( item, true );
		}

		// Music starts only when nothing is playing, so returning from a state that keeps music
		// running does not restart it.
		if ( !AudioManager.instance.musicPlaying ) {
			if ( _FIRST_RUN ) {
				_FIRST_RUN = false;
				new MusicPlayEffect( "MUSIC_MENU_1", "MUSIC", 1f, true ).Start();
			}else{
				new MusicPlayEffect( "MUSIC_MENU_2", "MUSIC", 1f, true ).Start();
			}
		}

		_UpdateSelected( true );
	}

	private void _CreateMenuItem( string objectName ) {
		// The item wraps the scene object found by path; its hover and click events feed the same
		// selection and continue paths as keyboard input.
		MainMenuItem item = new MainMenuItem( GameObject.Find( objectName ) );
		item.mouseEnter += _HandleItemMouseOver;
		item.click += _HandleItemClick;
		_items.Add( item );
	}

	private void _HandleItemMouseOver( MainMenuItem item ) {
		_selectedIndex = _items.IndexOf( item );
		_UpdateSelected();
	}

	private void _HandleItemClick( MainMenuItem item ) {
		// A click always counts as the keyboard and acts on the current index, which the hover has
		// already set to this item.
		_Continue( "KEYBOARD" );
	}

	private void _CleanupExplanationPopup() {
		if ( _explanationPopup != null ) {
			_explanationPopup.close -= _HandleExplanationPopupClosed;
			_explanationPopup.Cleanup();
			_explanationPopup = null;
		}
	}

	private void _CleanupMessagePopup() {
		if ( _messagePopup != null ) {
			_messagePopup.close -= _HandleMessagePopupClosed;
			_messagePopup.Cleanup();
			_messagePopup = null;
		}
	}

	private void _CleanupConfirmPopup() {
		if ( _confirmPopup != null ) {
			_confirmPopup.close -= _HandleConfirmPopupClosed;
			// close is detached first, so any close event raised by Close() does not re-enter this
			// cleanup.
			_confirmPopup.Close();
			_confirmPopup.confirm -= _HandleQuit;
			_confirmPopup.Cleanup();
			_confirmPopup = null;
		}
	}

	protected override void _CreateNavigationMenu() {
		_navigationMenu.AddMenuItem( new NavigationMenuItemStruct( "NAVIGATION_MENU_ITEM_YELLOW", "NAVIGATION_CONTINUE", _CONTINUE ), "RIGHT" );
	}

	/// <summary>
	/// Uses a fixed table rather than arithmetic to map each index to the one above (dir &lt; 0) or
	/// below. Quit (6) returns to a column chosen from _prevSelectedIndex: moving down from Single
	/// Player (1) reaches Quit with prev = 1, and a further down then wraps to Local (0) instead of
	/// Online (2).
	/// </summary>
	private void _SelectVertical( int dir ) {
		int prevSelectedIndexBefore = _selectedIndex;
		if ( dir < 0 ) {
			if(_selectedIndex == 2){
				_selectedIndex = 6;
			}else if(_selectedIndex == 5 || _selectedIndex == 4){
				_selectedIndex = 3;
			}else if(_selectedIndex == 3){
				_selectedIndex = 2;
			}else if(_selectedIndex == 6){
				if(_prevSelectedIndex == 1 || _prevSelectedIndex == 0){
					_selectedIndex = 1;
				}else {
					_selectedIndex = 4;
				}
				
			}else if(_selectedIndex == 1 ){
				_selectedIndex = 0;
			}else if(_selectedIndex == 0 ){
				_selectedIndex = 6;
			}


		} else {
			if(_selectedIndex == 0){
				_selectedIndex = 1;
			}else if(_selectedIndex == 2){
				_selectedIndex = 3;
			}else if(_selectedIndex == 5 || _selectedIndex == 4){
				_selectedIndex = 6;
			}else if(_selectedIndex == 3){
				_selectedIndex = 4;
			}else if(_selectedIndex == 6){
				if(_prevSelectedIndex == 0 || _prevSelectedIndex == 1){
					_selectedIndex = 0;
				}else {
					_selectedIndex = 2;
				}
				
			}else if(_selectedIndex == 1 ){
				_selectedIndex = 6;
			}
		}
		// Saved only after the move, so _prevSelectedIndex names the item just left.
		_prevSelectedIndex = prevSelectedIndexBefore;
		_UpdateSelected();
	}

	/// <summary>
	/// Swaps between paired indices (0 and 2, 1 and 3) whatever the direction; only Help, Settings
	/// and Quit use dir. For example, Settings (5) goes left to Help (4) and right to Single Player
	/// (1).
	/// </summary>
	private void _SelectHorizontal( int dir ) {
		int prevSelectedIndexBefore = _selectedIndex;
		switch ( _selectedIndex ) {
			case 0:
				_selectedIndex = 2;
				break;
			case 2:
				_selectedIndex = 0;
				break;
			case 1:
				_selectedIndex = 3;
				break;
			case 3:
				_selectedIndex = 1;
				break;
			case 4:
				if(dir < 0)
					_selectedIndex = 1;
				else
					_selectedIndex = 5;
				break;
			case 5:				
				if(dir < 0)
					_selectedIndex = 4;
				else
					_selectedIndex = 1;
				break;
			case 6:				
				if(dir < 0)
					_selectedIndex = 1;
				else
					_selectedIndex = 4;
				break;
		}
		_prevSelectedIndex = prevSelectedIndexBefore;
		_UpdateSelected();
	}

	/// <summary>
	/// Plays the select sound unless instant, deselects the previous item and selects
	/// _items[_selectedIndex]; the instant flag is not used by _SelectItem or _DeSelectItem.
	/// </summary>
	private void _UpdateSelected( bool instant = false ) {
		if ( !instant ) {
			AbstractBricksStateController.PlayMenuSelectSound();
		}

		if ( _selectedItem != null ) {
			_DeSelectItem( _selectedItem );
		}

		_selectedItem = _items[ _selectedIndex ];
		_SelectItem( _selectedItem, instant );
	}

	private void _SelectItem( MainMenuItem item, bool instant = false ) {
		item.Select();
	}

	private void _DeSelectItem( MainMenuItem item, bool instant = false ) {
		item.Deselect();
	}

	/// <summary>
	/// Confirms the highlighted entry for the given controller id. Input view auto-updates are
	/// switched off here, and in this class only closing the explanation popup turns them back on.
	/// </summary>
	private void _Continue( string controllerId ) {
		new AudioEffect( "SFX_MENU_CONFIRM" ).Start();

		InputViewManager.instance.autoUpdate = false;

		GameSetupData data = new GameSetupData();
		data.inputs = new string[]{ controllerId };
		
		// check if exploration popup was chosed
		if(_selectedIndex == MainMenuController._HELP){
			_explanationPopup = new ExplanationOverviewPopup( controllerId );
			_explanationPopup.close += _HandleExplanationPopupClosed;
			_explanationPopup.Open();
		}else if(_selectedIndex == MainMenuController._SETTINGS){
			_LeaveState( "SETTINGS", data );			
		}else if(_selectedIndex == MainMenuController._QUIT){
			_confirmPopup = new ConfirmPopup( LanguageManager.Gets("QUIT_POPUP_TITLE"), LanguageManager.instance.GetById( "QUIT_POPUP_MESSAGE" ) );
			_confirmPopup.confirm += _HandleQuit;
			_confirmPopup.close += _HandleConfirmPopupClosed;
			_confirmPopup.Open();			
		}else if(_selectedIndex == MainMenuController._SINGLE_PLAYER){
			// Always true in this controller, so the branch is always taken.
			if(_CheckControllerAllowed( controllerId )){
				// Single player starts on the first world and that world's first game mode.
				data.gameType = GameTypeAndModeManager.instance.GetGameTypeModelByType("SINGLE_PLAYER");
				data.world = data.gameType.worlds[0] as WorldModel;
				data.gameMode = data.world.gameModes[0] as GameModeModel;
				ConnectionUtil.UpdateConnectionAvailable();
				_LeaveState( "LOCAL_SINGLE_PLAYER_SELECT", data );
			}
		} else if(_selectedIndex == MainMenuController._SHOP){
			DLCManager.instance.OpenStore();
		} else if(_selectedIndex == MainMenuController._ONLINE){
			data.gameType = GameTypeAndModeManager.instance.GetGameTypeModelByType("MULTIPLAYER_ONLINE");
			// The setup is kept in _gameSetup even when the checks below fail and no state is
			// left.
			this._gameSetup = data;
			if(_CheckControllerAllowed( controllerId ) && _CheckOnlineAllowed()){
				_LeaveState( "ONLINE_PLAYER_SELECT", data );
			}
		} else {
			data.gameType = GameTypeAndModeManager.instance.GetGameTypeModelByType("MULTIPLAYER_LOCAL");
			ConnectionUtil.UpdateConnectionAvailable();
			_LeaveState( "PLAYER_SELECT", data );
		}
	}

	protected override bool _CheckControllerAllowed( string controllerID )
	{
		// menu items are not limited by DLC
		return true;
	}

	/// <summary>
	/// Debug shortcut straight into the game, using the AUTO_BUILD type's first world and mode and
	/// the first controller id.
	/// </summary>
	private void _GotoAutoBuild() {
		GameTypeModel gameTypeModel = GameTypeAndModeManager.instance.GetSelectModelById<GameTypeModel>( "AUTO_BUILD" );

		GameSetupData data = new GameSetupData();
		data.gameType = gameTypeModel;
		data.world = gameTypeModel.worlds[0] as WorldModel;
		data.gameMode = data.world.gameModes[0] as GameModeModel;
		data.inputs = new string[]{ _controllerIds[0] };
		_LeaveState( "GAME", data );
	}

	/// <summary>
	/// Returns false at once without a connection. When ConnectionUtil reports that a check is
	/// needed, this subscribes for the result and resets the flags, so _CheckPreStateChange holds
	/// the state change until _HandleOnlineChecked runs.
	/// </summary>
	private bool _CheckOnlineAllowed() {
		if ( !ConnectionUtil.CheckConnectionAvailable() ) {
			return false;
		}

		if ( ConnectionUtil.OnlineCheckNeeded() ) {
			ConnectionUtil.onlineChecked += _HandleOnlineChecked;
			_checkingOnline = true;
			_onlineChecked = false;
			_onlineAllowed = false;
		}

		return ConnectionUtil.CheckOnlineAllowed();
	}
	
	/// <summary>
	/// While a check is pending, this returns false each time it is asked and sends collected
	/// analytics each time. Once the result is in, it clears the pending flag and either allows the
	/// change or cancels it.
	/// </summary>
	protected override bool _CheckPreStateChange() {
		if ( _checkingOnline ) {
			AnalyticsManager.instance.SendCollectedAnalytics();

			if ( _onlineChecked ) {
				_checkingOnline = false;
				
				if ( _onlineAllowed ) {
					return true;
				} else {
					_CancelStateChange();
					return false;
				}
			} else {
				return false;
			}
		} else {
			return base._CheckPreStateChange();
		}
	}

	/// <summary>
	/// Back input is ignored, so the main menu cannot be left that way.
	/// </summary>
	protected override void _GoBack() {
		// Not able to go back in this state
	}

	protected override void _HandleAction( string actionId, float value ) {
		base._HandleAction( actionId, value );

		// Directional actions act only on positive values.
		if ( actionId == "DOWN" && value > 0f ) {
			_SelectVertical( 1 );
		} else if ( actionId == "UP" && value > 0f ) {
			_SelectVertical( -1 );
		} else if ( actionId == "RIGHT" && value > 0f ) {
			_SelectHorizontal( 1 );
		} else if ( actionId == "LEFT" && value > 0f ) {
			_SelectHorizontal( -1 );
		}

		// Continue actions are named _CONTINUE followed by the controller id, e.g. _CONTINUE +
		// "CONTROLLER_2", so the pressing controller is passed on.
		foreach ( string controllerId in _controllerIds ) {
			if ( actionId == _CONTINUE + controllerId && value > 0f ) {
				_Continue( controllerId );
			}
		}


		// Only reachable when auto build is enabled in the debug settings.
		if ( Settings.debug.enableAutoBuild && actionId == "START_AUTO_BUILD" && value > 0f ) {
			_GotoAutoBuild();
		}
	}

	private void _HandleExplanationPopupClosed( BasePopup popup ) {
		// Re-enables the input view updates that _Continue turned off.
		InputViewManager.instance.autoUpdate = true;
		_CleanupExplanationPopup();
	}

	private void _HandleMessagePopupClosed( BasePopup popup ) {
		_CleanupMessagePopup();
	}

	private void _HandleConfirmPopupClosed( BasePopup obj ) {
		_CleanupConfirmPopup();
	}

	private void _HandleQuit( ConfirmPopup obj ) {
		// Confirming the quit popup exits the application.
		Application.Quit();
	}

	protected override void _HandleUserSignedInOrOut( IUser user ) {

	}

	/// <summary>
	/// Unsubscribes after the first result. If the transition out has finished, this completes or
	/// cancels the state change now. Otherwise it leaves _checkingOnline set and the stored result
	/// for _CheckPreStateChange to act on.
	/// </summary>
	private void _HandleOnlineChecked( bool allowed ) {
		_onlineChecked = true;
		ConnectionUtil.onlineChecked -= _HandleOnlineChecked;
		_onlineAllowed = allowed;

		if ( allowed ) {
			if ( _transitionOutCompleted ) {
				_checkingOnline = false;
				_DoStateChange();
			} else {
				// wait for transition out to be completed
			}
		} else {
			if ( _transitionOutCompleted ) {
				_checkingOnline = false;
				_CancelStateChange();
			} else {
				// wait for transition out to be completed
			}
		}
	}
}
