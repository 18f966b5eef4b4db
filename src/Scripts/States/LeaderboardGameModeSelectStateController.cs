/*
 * Shows the leaderboard of the chosen game mode before a game starts, and lets the player toggle
 * between global and friends scores. On load it subscribes to the leaderboard's load and error
 * events and requests both top lists and the user's own score. Each callback stores its result and
 * rebuilds the rows with _UpdateLeaderboard, which chooses between spinner, error text and rows.
 * _enabled drops score results that arrive after Disable, toggling redraws from the cached arrays,
 * and continue leaves for the game with the same setup.
 */
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;

public class LeaderboardGameModeSelectStateController : AbstractMenuStateController
{
    /// <summary>
    /// Number of entries requested for the global list and for the friends list.
    /// </summary>
    private const int _ENTRY_COUNT = 10;

    /// <summary>
    /// Set only by its initializer and toggled by _SwitchLeaderboard, so the last chosen view
    /// carries over when the state is entered again.
    /// </summary>
    private bool _showGlobal = true;
    
    /// <summary>
    /// null means not loaded yet and shows the spinner; an empty array shows the connection problem
    /// text.
    /// </summary>
    private ILeaderBoardEntry[] _globalEntries;
    private ILeaderBoardEntry[] _friendsEntries;

    private GameObject _spinner;
    private TextMeshProUGUI _leaderboardTitle;
    private TextMeshProUGUI _errorField;

    /// <summary>
    /// Set by load errors and reset in _OnStateLoaded; _notLoggedIn takes priority over both
    /// failure flags in _UpdateLeaderboard.
    /// </summary>
    private bool _friendsFailed;
    private bool _globalFailed;
    private bool _notLoggedIn;

    /// <summary>
    /// Set before base.Enable and cleared first in Disable; the loaded handlers return at once
    /// while it is false.
    /// </summary>
    private bool _enabled;

    private LeaderBoard _leaderboard;
    private LeaderboardEntryRenderer _ownEntryRenderer;
    private List<LeaderboardEntryRenderer> _entryRenderers;

    private MouseEventHandler _nextMouseEventHandler;
    private MouseEventHandler _previousMouseEventHandler;

    public LeaderboardGameModeSelectStateController(string prevStateIn) : base(prevStateIn)
    {
        _sceneName = "LeaderboardGameModeSelect";
    }

    public override void Enable(string prevStateName, object data)
    {
        _enabled = true;
        base.Enable(prevStateName, data);
        _StartMenuMusic();
        // The first input, if there is one, becomes the controller; with no inputs, _controller is
        // not touched here.
        if (_gameSetup.inputs != null && _gameSetup.inputs.Length > 0)
        {
            _controller = _gameSetup.inputs[0];
        }
    }

    public override void Disable(string nextStateName)
    {
        _enabled = false;

        _CleanupEntryRenderers();
        _CleanupOwnEntryRenderer();

        if (_leaderboard != null)
        {
            _leaderboard.scoresLoadError -= _HandleScoresLoadError;
            _leaderboard.friendScoresLoadError -= _HandleFriendsScoresLoadError;
            _leaderboard.ownScoreLoadError -= _handleOwnScoreLoadError;
            _leaderboard.globalScoresLoaded -= _HandleScoresLoaded;
            _leaderboard.friendScoresLoaded -= _HandleFriendScoresLoaded;
            _leaderboard.ownScoreLoaded -= _HandleOwnScoreLoaded;
        }

        if (MonoBehaviourSingleton<UserManager>.exists)
        {
            MonoBehaviourSingleton<UserManager>.instance.currentUser.change -= _HandleUserDetailsChanged;
        }

        if(_previousMouseEventHandler != null)
        {
            _previousMouseEventHandler.click -= _HandlePreviousClicked;
        }
        
        if(_nextMouseEventHandler != null)
        {
            _nextMouseEventHandler.click -= _HandleNextClicked;
        }

        // Base teardown runs last, after this state's renderers and handlers are released.
        base.Disable(nextStateName);
    }

    private void _CleanupOwnEntryRenderer()
    {
        if (_ownEntryRenderer != null)
        {
            _ownEntryRenderer.Cleanup();
            _ownEntryRenderer = null;
        }
    }

    /// <summary>
    /// Cleans up each renderer and then replaces the list with an empty one, so the method also
    /// prepares the list before rows are added.
    /// </summary>
    private void _CleanupEntryRenderers()
    {
        if (_entryRenderers != null)
        {
            foreach (var entryRenderer in _entryRenderers)
            {
                entryRenderer.Cleanup();
            }
        }

        _entryRenderers = new List<LeaderboardEntryRenderer>();
    }

    protected override void _OnStateLoaded()
    {
        base._OnStateLoaded();

        // The leaderboard at index 0 is used regardless of the selected game mode.
        _leaderboard = Singleton<LeaderBoardManager>.instance.GetLeaderboard(0);

        //Get data for leaderboard buttons.
        _friendsFailed = false;
        // Flags and cached entries are reset so results from an earlier visit are not shown.
        _globalFailed = false;
        _notLoggedIn = false;
        _globalEntries = null;
        _friendsEntries = null;

        _spinner = GameObject.Find("Spinner");
        _errorField = GameObject.Find("Errors").GetComponent<TextMeshProUGUI>();
        _leaderboardTitle = GameObject.Find("Leaderboard/Title").GetComponent<TextMeshProUGUI>();

        _backgroundController.SetBackgroundsFactory(_gameSetup.gameMode.menuBackgroundFactory);
        
        // Handlers are attached before the three requests below so results delivered during those
        // calls are not missed.
        _leaderboard.scoresLoadError += _HandleScoresLoadError;
        _leaderboard.friendScoresLoadError += _HandleFriendsScoresLoadError;
        _leaderboard.ownScoreLoadError += _handleOwnScoreLoadError;
        _leaderboard.globalScoresLoaded += _HandleScoresLoaded;
        _leaderboard.friendScoresLoaded += _HandleFriendScoresLoaded;
        _leaderboard.ownScoreLoaded += _HandleOwnScoreLoaded;

        var currentUser = MonoBehaviourSingleton<UserManager>.instance.currentUser;

        _leaderboard.GetScores(currentUser, _ENTRY_COUNT);
        _leaderboard.GetFriendScores(currentUser, _ENTRY_COUNT);
        _leaderboard.GetOwnScore(currentUser);

        var skinOwnScore = GameObject.Find("Best");
        // The username is preferred; name is used when username is null or empty.
        var name = !string.IsNullOrEmpty(currentUser.username) ? currentUser.username : currentUser.name;

        _CleanupOwnEntryRenderer();
        // A placeholder own row is built from the leaderboard's current score and rank, and it is
        // replaced when the own score loads.
        _ownEntryRenderer = new LeaderboardEntryRenderer(skinOwnScore, new LeaderboardEntry(name, name, _leaderboard.score, 0, _leaderboard.rank), true);

        currentUser.change += _HandleUserDetailsChanged;

        // With at least one input, the fixed arrow objects are replaced by the input profile's
        // next and previous buttons at the same local position and parent. Clicks on those buttons
        // toggle the view.
        if (_gameSetup.inputs != null && _gameSetup.inputs.Length > 0)
        {
            //Indication buttons
            var viewProfile = Singleton<InputViewManager>.instance.currentProfile;
            var rightArrow = GameObject.Find("ButtonRight");
            var leftArrow = GameObject.Find("ButtonLeft");

            var indicationNext = Singleton<ResourceManager>.instance.InstantiateByName(viewProfile.leaderboardNextButton, rightArrow.transform.localPosition, rightArrow.transform.parent.gameObject);
            _nextMouseEventHandler = indicationNext.AddComponent<MouseEventHandler>();
            _nextMouseEventHandler.click += _HandleNextClicked;

            var indicationPrevious = Singleton<ResourceManager>.instance.InstantiateByName(viewProfile.leaderboardPreviousButton, leftArrow.transform.localPosition, leftArrow.transform.parent.gameObject);
            _previousMouseEventHandler = indicationPrevious.AddComponent<MouseEventHandler>();
            _previousMouseEventHandler.click += _HandlePreviousClicked;

            Object.Destroy(rightArrow);
            Object.Destroy(leftArrow);
        }

        // First draw; with nothing loaded yet, this shows the spinner.
        _UpdateLeaderboard();
    }

    protected override void _CreateNavigationMenu()
    {
        _navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_RED", "NAVIGATION_BACK", _BACK), "RIGHT");
        _navigationMenu.AddMenuItem(new NavigationMenuItemStruct("NAVIGATION_MENU_ITEM_YELLOW", "NAVIGATION_START_GAME", _CONTINUE), "RIGHT");
    }

    private void _UpdateLeaderboard()
    {
        if (_showGlobal)
        {
            _SetLeaderboardTitle(LanguageManager.Gets("LEADERBOARD_GLOBAL_TITLE"));
        }
        else
        {
            _SetLeaderboardTitle(LanguageManager.Gets("LEADERBOARD_FRIENDS_TITLE"));
        }

        // Clears any earlier error before the state is checked again.
        _errorField.text = string.Empty;

        var container = GameObject.Find("EntryContainer");
        // Children are gathered into a list first and then destroyed, which removes every row of
        // the previous view.
        var rows = new List<GameObject>();
        for (var i = 0; i < container.transform.childCount; i++)
        {
            rows.Add(container.transform.GetChild(i).gameObject);
        }

        foreach (var row in rows)
        {
            Object.Destroy(row);
        }

        _spinner.SetActive(false);

        // Checks run in order: not logged in, then a failure of the list being shown, then whether
        // that list has loaded.
        if (_notLoggedIn)
        {
            _errorField.text = LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_MESSAGE");
        }        
        else if ((_showGlobal && _globalFailed) || (!_showGlobal && _friendsFailed))
        {
            _errorField.text = LanguageManager.Gets("LEADERBOARD_ERROR_GENERAL_PSN");
        }
        else
        {
            var currentUser = MonoBehaviourSingleton<UserManager>.instance.currentUser;
            var entries = _showGlobal ? _globalEntries : _friendsEntries;

            if(entries != null)
            {
                // An empty list shows the connection text and returns before the old renderers are
                // cleaned.
                if (entries.Length == 0)
                {
                    _errorField.text = LanguageManager.Gets("POPUP_CONNECTION_PROBLEM_MESSAGE");
                    return;
                }

                _CleanupEntryRenderers();

                for (var i = 0; i < entries.Length; i++)
                {
                    var entry = entries[i];
                    GameObject entrySkin = null;
                    var isSelf = false;
                    
                    // A row whose name equals the user's username uses the self prefab, and its
                    // renderer loads the local Steam avatar.
                    if(currentUser.username == entry.name)
                    {
                        isSelf = true;
                        entrySkin = Singleton<ResourceManager>.instance.InstantiateByName("LEADERBOARD_ENTRY_SELF", Vector3.zero, container);
                    }
                    else
                    {
                        entrySkin = Singleton<ResourceManager>.instance.InstantiateByName("LEADERBOARD_ENTRY", Vector3.zero, container);
                    }

                    // Rows are stacked 50 units apart going down; the fourth entry (i = 3) sits at
                    // y = -150.
                    entrySkin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -i * 50f);

                    _entryRenderers.Add(new LeaderboardEntryRenderer(entrySkin, entry, isSelf));
                }
            }
            else
            {
                _spinner.SetActive(true);
            }
        }
    }

    private void _SetLeaderboardTitle(string title)
    {
        _leaderboardTitle.text = title;
    }

    private bool _CheckError(object error)
    {
        // Only the string NOT_LOGGED_IN is recognised. It sets _notLoggedIn, redraws, and returns
        // true so the caller skips setting its own failure flag.
        if(error is string && error.ToString() == "NOT_LOGGED_IN")
        {
            _notLoggedIn = true;
            _UpdateLeaderboard();
            return true;
        }

        return false;
    }

    private void _SwitchLeaderboard()
    {
        PlayMenuSelectSound();
        // Only the view changes; the cached arrays are redrawn without a new request.
        _showGlobal = !_showGlobal;        
        _UpdateLeaderboard();
    }

    #region Event handlers

    private void _HandleScoresLoaded(ILeaderBoardEntry[] entries)
    {
        if (!_enabled) {
            return;
        }

        _globalEntries = entries;
        _UpdateLeaderboard();
    }

    private void _HandleFriendScoresLoaded(ILeaderBoardEntry[] entries)
    {
        if (!_enabled)
        {
            return;
        }

        _friendsEntries = entries;
        _UpdateLeaderboard(); 
    }

    private void _HandleOwnScoreLoaded(ILeaderBoardEntry entry)
    {
        if(!_enabled)
        {
            return;
        }

        if(entry != null)
        {
            var best = GameObject.Find("Best");
            _CleanupOwnEntryRenderer();
            // The new entry takes its Steam id from the loaded entry, but its score and rank from
            // the leaderboard object.
            _ownEntryRenderer = new LeaderboardEntryRenderer(best, new SteamLeaderboardEntry((entry as SteamLeaderboardEntry).steamId, _leaderboard.score, _leaderboard.rank), true);
        }
    }

    private void _HandleScoreSaved(ILeaderBoardEntry entry)
    {
    }

    private void _HandleScoreSaveError(object error)
    {
    }

    private void _HandleScoresLoadError(object error)
    {
        if (_CheckError(error))
        {
            return;
        }
        _globalFailed = true;
        _UpdateLeaderboard();
    }

    private void _HandleFriendsScoresLoadError(object error)
    {
        if (_CheckError(error))
        {
            return;
        }

        _friendsFailed = true;
        _UpdateLeaderboard();
    }

    private void _handleOwnScoreLoadError(object error)
    {
         // Only a not-logged-in error has an effect; other failures leave the placeholder own row
         // in place.
         _CheckError(error);
    }

    private void _HandleUserDetailsChanged(IUser user)
    {
        var skinOwnScore = GameObject.Find("Best");
        var name = !string.IsNullOrEmpty(user.username) ? user.username : user.name;

        _CleanupOwnEntryRenderer();
        // Rebuilds the own row with the changed name; since isSelf is not set and the entry is not
        // a Steam entry, no avatar is loaded for it.
        _ownEntryRenderer = new LeaderboardEntryRenderer(skinOwnScore, new LeaderboardEntry(name, name, _leaderboard.score, 0, _leaderboard.rank));
    }

    protected override void _HandleAction(string actionId, float value)
    {
        base._HandleAction(actionId, value);

        // A positive continue stops the music instantly, plays the start stinger and enters the
        // game with the same setup.
        if (value > 0 && actionId == _CONTINUE)
        {
            new MusicStopEffect(instantIn: true).Start();
            new AudioEffect("SURVIVAL_SFX_START_STINGER").Start();
            _LeaveState("GAME", _gameSetup);
        }

        if (value > 0)
        {
            // All four directions toggle, since there are only two views.
            if (actionId == "NEXT" || actionId == "PREVIOUS" || actionId == "LEFT" || actionId == "RIGHT")
            {
                _SwitchLeaderboard();
            }
        }
    }

    private void _HandlePopupClosed(BasePopup popup)
    {
        popup.close -= _HandlePopupClosed;
        popup.Cleanup();
    }

    private void _HandlePreviousClicked()
    {
        _SwitchLeaderboard();
    }

    private void _HandleNextClicked()
    {
        _SwitchLeaderboard();
    }

    #endregion
}
