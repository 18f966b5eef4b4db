/*
 * Runs the single-player world and level selection menu. Enable validates the game setup, takes
 * the first input as the controller and, when a game mode is already set, restores its world and
 * level indexes. _OnStateLoaded counts medals, unlocks the first world's levels and any affordable
 * worlds, and builds the LevelDisplay at those indexes. After the transition in, newly completed
 * levels and newly unlocked worlds are queued on _effectRunner; _HandleUpdate advances them and
 * re-enables display input when idle. Choosing an unlocked level records it in the game setup and
 * leaves for the game type's start state.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SinglePlayerGameSelectStateController : AbstractMenuStateController
{
    private const float _LEVEL_UNLOCK_ANIMATION_DELAY = 0.5f;
    private const float _WORLD_UNLOCK_ANIMATION_DELAY = 0.3f;

    private GameObject _confirmButton;
    private LevelDisplay _levelDisplay;
    private TextMeshProUGUI _worldTitleFront;
    private int _medalsEarned;
    private int _totalMedals;

    private EffectRunner _effectRunner;

    private int _selectedIndex;
    private int _selectedLevelIndex;

    public SinglePlayerGameSelectStateController(string prevStateIn) : base(prevStateIn)
    {
        _sceneName = "SinglePlayerGameModeSelect";

        _selectedIndex = 0;
        _selectedLevelIndex = 0;
    }

    protected override void _OnStateLoaded()
    {
        _effectRunner = new EffectRunner();

        base._OnStateLoaded();
        _CalculateMedalsEarned();

        GameObject container = GameObject.Find("UI Root/Container");

        _worldTitleFront = container.FindChildByName("Header/Text").GetComponent<TextMeshProUGUI>();
        container.FindChildByName("MedalsText").GetComponent<TextMeshProUGUI>().text = _medalsEarned + "/" + _totalMedals;

        // The first world's levels are unlocked before the manager's per-user unlock. Worlds are
        // unlocked after medals are counted above, since _UnlockWorlds compares against
        // _medalsEarned.
        _UnlockFirstLevels();
        Singleton<GameTypeAndModeManager>.instance.UnlockLevelsCurrentUser();
        _UnlockWorlds();

        // Called directly because the highlight subscription is added only after construction and
        // MoveToIndex, so their highlight events never reach _HandleHighlighted.
        _UpdateState(_gameSetup.gameType.worlds[_selectedIndex]);

        _levelDisplay = new LevelDisplay(container.FindChildByName("LevelsAnchor"), _gameSetup.gameType.worlds, _gameSetup.inputs, _inputLayer);
        // MoveToIndex jumps straight to the world without a tween, then selects the stored level
        // within it.
        _levelDisplay.MoveToIndex(_selectedIndex, _selectedLevelIndex);

        _levelDisplay.select += _HandleSelected;
        _levelDisplay.highlight += _HandleHighlighted;
    }

    public override void Enable(string prevStateName, object data = null)
    {
        base.Enable(prevStateName, data);

        _StartMenuMusic();

        if (_gameSetup.gameType == null)
        {
            throw new System.Exception("GameSetupData.gameType cannot be null.");
        }

        // Only the first input becomes _controller, which _HandleSelected and the continue action
        // use for every selection.
        if (_gameSetup.inputs != null && _gameSetup.inputs.Length > 0)
        {
            _controller = _gameSetup.inputs[0];
        }

        if (_gameSetup.gameMode != null)
        {
            // When the setup already carries a game mode, its id locates the world and level to
            // reopen on.
            _selectedIndex = Singleton<GameTypeAndModeManager>.instance.GetWorldIndexByLevelID(_gameSetup.gameMode.id);
            _selectedLevelIndex = Singleton<GameTypeAndModeManager>.instance.GetLevelIndexByLevelID(_gameSetup.gameMode.id);
        }

        Singleton<SaveDataManager>.instance.SaveUser(MonoBehaviourSingleton<UserManager>.instance.currentUser);
    }

    protected override void _CreateNavigationMenu()
    {
        _navigationMenu.AddMenuItem(
            new NavigationMenuItemStruct(
                "NAVIGATION_MENU_ITEM_RED",
                "NAVIGATION_BACK",
                _BACK
            ), "RIGHT");

        _navigationMenu.AddMenuItem(
            new NavigationMenuItemStruct(
                "NAVIGATION_MENU_ITEM_YELLOW",
                "NAVIGATION_START_GAME",
                _CONTINUE
            ), "RIGHT");
    }

    public override void Disable(string nextStateName)
    {
        if (_levelDisplay != null)
        {
            _levelDisplay.select -= _HandleSelected;
            _levelDisplay.highlight -= _HandleHighlighted;
            _levelDisplay.Cleanup();
            _levelDisplay = null;
        }

        base.Disable(nextStateName);
    }

    protected void _UnlockFirstLevels()
    {
        // Assumes worlds[0] is a WorldModel and each of its modes an
        // AbstractSinglePlayerGameModeModel. Marking seenUnlocked here means the first world never
        // gets an unlock animation.
        var firstWorld = _gameSetup.gameType.worlds[0] as WorldModel;
        firstWorld.progressModel.seenUnlocked = true;

        for (int i = 0; i < firstWorld.gameModes.Count; ++i)
        {
            var gameMode = firstWorld.gameModes[i] as AbstractSinglePlayerGameModeModel;

            if (gameMode.progressModel.state.value == "LOCKED")
            {
                gameMode.UnlockLevel();
            }
        }
    }

    /// <summary>
    /// Returns whether anything was queued; _TransitionInFinished passes this on as the need for a
    /// pause before world unlocks.
    /// </summary>
    protected bool _AddFinishLevelAnimations()
    {
        bool anyAnimated = false;
        var toAnimate = new List<AbstractSinglePlayerGameModeModel>();

        foreach (var worl in _gameSetup.gameType.worlds)
        {
            var world = worl as WorldModel;

            if (_medalsEarned >= world.medalCost || Settings.debug.allTrialsUnlocked)
            {
                for (int i = 0; i < world.gameModes.Count; ++i)
                {
                    var gameMode = world.gameModes[i] as AbstractSinglePlayerGameModeModel;
                    string currentState = gameMode.progressModel.state.value;
                    string seenState = gameMode.progressModel.seenState;

                    if (currentState == "COMPLETED" && seenState != currentState)
                    {
                        // The seen state is written when the animation is queued, not when it is
                        // shown, and saved in _TransitionInFinished, so each completion is
                        // animated once.
                        gameMode.progressModel.seenState = currentState;
                        toAnimate.Add(gameMode);
                        anyAnimated = true;
                    }
                }
            }
        }

        int index = 0;

        if (anyAnimated)
        {
            // A 0.5 second pause precedes the first level animation.
            _effectRunner.AddEffect(new DelayEffect(_LEVEL_UNLOCK_ANIMATION_DELAY));
        }

        foreach (var gameMode in toAnimate)
        {
            // Only the last effect plays audio and is flagged last: with three levels, index 2
            // equals 3 - 1, so the first two run silent.
            bool playAudio = index == toAnimate.Count - 1;
            bool last = playAudio;

            var effect = new AnimateLevelCompleteEffect(_levelDisplay, gameMode.parentWorld, gameMode, playAudio, last);
            // The user is looked up by the first input, so _gameSetup.inputs must hold at least
            // one entry whenever something is queued.
            effect.SetUser(MonoBehaviourSingleton<UserManager>.instance.GetUserByControllerId(_gameSetup.inputs[0]));
            _effectRunner.AddEffect(effect);
            anyAnimated = true;

            ++index;
        }

        return anyAnimated;
    }

    protected bool _AddWorldUnlockAnimations(bool addInitialDelay)
    {
        // The 0.8 second pause is queued whenever addInitialDelay is true, before the loop knows
        // whether any world qualifies.
        if (addInitialDelay)
        {
            _effectRunner.AddEffect(new DelayEffect(0.8f));
        }

        bool anyAnimated = false;

        foreach (var worl in _gameSetup.gameType.worlds)
        {
            var world = worl as WorldModel;

            // A world unlocked by _UnlockWorlds but not yet seen gets one ShowWorldUnlockEffect,
            // queued in list order after any level animations.
            if (world.unlocked && world.progressModel.seenUnlocked == false)
            {
                world.progressModel.seenUnlocked = true;
                _effectRunner.AddEffect(new ShowWorldUnlockEffect(_levelDisplay, world));

                anyAnimated = true;
            }
        }

        return anyAnimated;
    }

    protected void _CalculateMedalsEarned()
    {
        _medalsEarned = Singleton<GameTypeAndModeManager>.instance.GetMedalCountCurrentUser();
        _totalMedals = Singleton<GameTypeAndModeManager>.instance.GetNumMedals();
    }

    protected override void _GoBack()
    {
        // Back is ignored while effects are running, so queued animations are not cut off by
        // leaving.
        if (!_effectRunner.busy)
        {
            new AudioEffect("SFX_MENU_CANCEL").Start();
            _LeaveState(_prevState);
        }
    }

    protected void _UnlockWorlds()
    {
        foreach (var smWorl in _gameSetup.gameType.worlds)
        {
            var world = smWorl as WorldModel;

            if (world != null)
            {
                // Worlds are only ever unlocked here, never relocked: with 12 medals, a world
                // costing 10 unlocks and one costing 15 stays as it was.
                if (_medalsEarned >= world.medalCost || Settings.debug.allTrialsUnlocked)
                {
                    world.unlocked = true;
                }
            }
        }
    }

    private void _UpdateState(SelectModel worldSelectModel)
    {
        var world = (WorldModel)worldSelectModel;

        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("{worldName}", world.name);
        _worldTitleFront.text = Singleton<LanguageManager>.instance.GetById("STATE_TITLE_WORLD_NAME_" + world.name, parameters);

        //Until we decide how we're going to handle challenges, we will only allow this button to appear on unlocked worlds
        _navigationMenu.GetItem(_CONTINUE).SetActive(world.unlocked);
    }

    protected override void _TransitionInFinished()
    {
        base._TransitionInFinished();
        // Level animations are queued first, and their result decides whether the world unlocks
        // get an initial pause.
        bool anyAnimated = _AddFinishLevelAnimations();

        if (_AddWorldUnlockAnimations(anyAnimated))
        {
            // Display input is switched off only when world unlocks were queued; _HandleUpdate
            // turns it back on once the runner is no longer busy.
            _levelDisplay.enableInput = false;
        }

        // Saving again to account for level unlocks and animations
        Singleton<SaveDataManager>.instance.SaveUser(MonoBehaviourSingleton<UserManager>.instance.currentUser);
    }

    private void _Select(SelectModel gameModeModel, WorldModel worldModel, string controllerId)
    {
        if (!_effectRunner.busy)
        {
            var gameMode = gameModeModel as AbstractSinglePlayerGameModeModel;

            // The debug flag bypasses every check; otherwise the mode must be an
            // AbstractSinglePlayerGameModeModel whose state is not LOCKED.
            if (Settings.debug.allTrialsUnlocked ||
                (gameMode != null && gameMode.progressModel != null && gameMode.progressModel.state.value != "LOCKED"))
            {
                _gameSetup.gameMode = gameMode;
                _gameSetup.world = worldModel;
                // The setup's inputs are replaced by the single controller passed in.
                _gameSetup.inputs = new string[] { controllerId };

                new MusicStopEffect().Start();

                string audioResourceName = "PUZZLE";

                if (_gameSetup.gameMode is SinglePlayerRaceGameModeModel)
                {
                    audioResourceName = "RACE";
                }
                else if (_gameSetup.gameMode is SinglePlayerSurvivalGameModeModel)
                {
                    audioResourceName = "SURVIVAL";
                }

                new AudioEffect(audioResourceName + "_SFX_START_STINGER").Start();

                // Unsubscribing before leaving stops further select events from the display
                // reaching _Select during the transition.
                _levelDisplay.select -= _HandleSelected;
                _LeaveState(_gameSetup.gameType.startState, _gameSetup);
            }
        }
    }

    protected override void _HandleAction(string actionId, float value)
    {
        base._HandleAction(actionId, value);

        // The id is the CONTINUE prefix followed by NAVIGATION_MENU_INPUT, the same
        // prefix-plus-suffix form LevelDisplay matches; only values above 0 count.
        if (actionId == "CONTINUENAVIGATION_MENU_INPUT" && value > 0f)
        {
            _Select(_levelDisplay.GetSelectedLevel(), (WorldModel)_levelDisplay.GetSelectedWorld(), _controller);
        }
    }

    protected override void _HandleUpdate()
    {
        base._HandleUpdate();
        _effectRunner.Update();

        // LevelDisplay starts with input off, so input is enabled on the first update after queued
        // effects finish, or on the very first update when none are queued.
        if (!_levelDisplay.enableInput)
        {
            _levelDisplay.enableInput = !_effectRunner.busy;
        }
    }

    protected void _HandleSelected(SelectModel gameModeModel, WorldModel worldModel, string controllerId)
    {
        // The controllerId from the event is not forwarded; _controller is used instead.
        _Select(gameModeModel, worldModel, _controller);
    }

    private void _HandlePopupClosed(BasePopup popup)
    {
        popup.close -= _HandlePopupClosed;
        popup.Cleanup();
    }

    private void _HandleHighlighted(SelectModel worldModel)
    {
        AbstractBricksStateController.PlayMenuSelectSound();
        _UpdateState(worldModel);
    }
}
