using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// One world of the trials level select: its levels in a grid (locked, playable or completed with a medal),
/// one of them selected, and a lock over the world (with its medal cost) until the world is unlocked.
/// </summary>
public class WorldSelectListElementComponent : ICleanup
{
    private const int _COLUMNS = 5;
    private const float _COLUMN_SPACING = 220f;
    private const float _ROW_SPACING = 220f;
    private const float _MEDAL_TIME = 0.4f;
    private const float _UNLOCK_TIME = 0.4f;

    public event Action<Vector2> noMove;
    public event Action levelUnlockComplete;
    public event Action worldUnlockComplete;
    public event Action select;

    public GameObject skin { get; private set; }
    public WorldModel world { get; private set; }

    /// <summary>The selected level (null for a world without levels).</summary>
    public SelectModel selected
    {
        get
        {
            if (_selectedIndex >= 0 && _selectedIndex < _levels.Count)
            {
                return world.gameModes[_selectedIndex];
            }
            return null;
        }
    }

    public bool enableInput;

    private List<GameObject> _levels;
    private List<MouseEventHandler> _levelMouseEventHandlers;
    private List<Action> _levelMouseEnterHandlers;
    private List<Action> _levelClickHandlers;
    private List<Tweener> _tweens;
    private GameObject _locked;
    private int _selectedIndex;

    public WorldSelectListElementComponent(WorldModel worldIn, GameObject container)
    {
        world = worldIn;
        _levels = new List<GameObject>();
        _levelMouseEventHandlers = new List<MouseEventHandler>();
        _levelMouseEnterHandlers = new List<Action>();
        _levelClickHandlers = new List<Action>();
        _tweens = new List<Tweener>();

        skin = Singleton<ResourceManager>.instance.InstantiateByName("WORLD_SELECT_LIST_ITEM", Vector3.zero, container);
        skin.name = "World_" + world.id;

        GameObject levelContainer = skin.FindChildByName("Levels");
        List<SelectModel> gameModes = world.gameModes != null ? world.gameModes : new List<SelectModel>();
        int rowCount = (gameModes.Count + _COLUMNS - 1) / _COLUMNS;

        for (int i = 0; i < gameModes.Count; i++)
        {
            int column = i % _COLUMNS;
            int row = i / _COLUMNS;
            Vector3 position = new Vector3((column - (_COLUMNS - 1) * 0.5f) * _COLUMN_SPACING, ((rowCount - 1) * 0.5f - row) * _ROW_SPACING);

            GameObject level = Singleton<ResourceManager>.instance.InstantiateByName("LEVEL_SELECT_ELEMENT", position, levelContainer);
            level.name = "Level_" + gameModes[i].id;
            level.FindChildByName("Number").GetComponent<TextMeshProUGUI>().text = (i + 1).ToString();
            Singleton<ResourceManager>.instance.InstantiateByName(_GetBackgroundResource(gameModes[i]), Vector3.zero, level.FindChildByName("BackgroundContainer"));

            _SetLevelState(level, _GetShownState(gameModes[i]));

            int levelIndex = i;
            Action mouseEnterHandler = delegate() { _HandleLevelMouseEnter(levelIndex); };
            Action clickHandler = delegate() { _HandleLevelClicked(levelIndex); };
            MouseEventHandler mouseEventHandler = level.AddComponent<MouseEventHandler>();
            mouseEventHandler.mouseEnter += mouseEnterHandler;
            mouseEventHandler.click += clickHandler;
            _levelMouseEventHandlers.Add(mouseEventHandler);
            _levelMouseEnterHandlers.Add(mouseEnterHandler);
            _levelClickHandlers.Add(clickHandler);

            _levels.Add(level);
        }

        _locked = skin.FindChildByName("Locked");
        _locked.FindChildByName("MedalCost").GetComponent<TextMeshProUGUI>().text = world.medalCost.ToString();
        // a world unlocked since it was last seen still shows its lock, until ShowUnlock takes it off
        bool seenUnlocked = world.progressModel == null || world.progressModel.seenUnlocked;
        _locked.SetActive(!world.unlocked || !seenUnlocked);

        _selectedIndex = _levels.Count > 0 ? 0 : -1;
        _UpdateSelected();
    }

    public void Cleanup()
    {
        for (int i = 0; i < _levelMouseEventHandlers.Count; i++)
        {
            _levelMouseEventHandlers[i].mouseEnter -= _levelMouseEnterHandlers[i];
            _levelMouseEventHandlers[i].click -= _levelClickHandlers[i];
        }
        _levelMouseEventHandlers.Clear();
        _levelMouseEnterHandlers.Clear();
        _levelClickHandlers.Clear();

        foreach (Tweener tween in _tweens)
        {
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
        }
        _tweens.Clear();

        if (skin != null)
        {
            GameObject.Destroy(skin);
            skin = null;
        }
    }

    /// <summary>Moves the selection through the grid (x: columns, y: rows downwards); noMove tells a move off the grid.</summary>
    public void Move(Vector2 direction)
    {
        int dx = Math.Sign(direction.x);
        int dy = Math.Sign(direction.y);

        if (_selectedIndex < 0)
        {
            _OnNoMove(direction);
            return;
        }

        int column = _selectedIndex % _COLUMNS + dx;
        int row = _selectedIndex / _COLUMNS + dy;
        int index = row * _COLUMNS + column;

        if (column < 0 || column >= _COLUMNS || row < 0 || index >= _levels.Count)
        {
            _OnNoMove(direction);
            return;
        }

        _selectedIndex = index;
        AbstractBricksStateController.PlayMenuSelectSound();
        _UpdateSelected();
    }

    public void SelectSpecificLevel(int levelIndex)
    {
        if (levelIndex >= 0 && levelIndex < _levels.Count)
        {
            _selectedIndex = levelIndex;
            _UpdateSelected();
        }
    }

    /// <summary>Shows the medal of a level being completed; levelUnlockComplete when done.</summary>
    public void ShowLevelComplete(int levelIndex, bool playAudio)
    {
        if (levelIndex < 0 || levelIndex >= _levels.Count)
        {
            _OnLevelUnlockComplete();
            return;
        }

        GameObject level = _levels[levelIndex];
        _SetLevelState(level, "COMPLETED");

        if (playAudio)
        {
            new AudioEffect(AudioName.LEVEL_UP).Start();
        }

        GameObject medal = level.FindChildByName("Medal");
        medal.transform.localScale = Vector3.zero;
        _tweens.Add(medal.transform.DOScale(Vector3.one, _MEDAL_TIME).SetEase(Ease.OutBack).OnComplete(_OnLevelUnlockComplete));
    }

    /// <summary>Takes the lock off the world; worldUnlockComplete when done.</summary>
    public void ShowUnlock()
    {
        if (!_locked.activeSelf)
        {
            _OnWorldUnlockComplete();
            return;
        }

        new AudioEffect("SFX_WINNER").Start();
        _tweens.Add(_locked.transform.DOScale(Vector3.zero, _UNLOCK_TIME).SetEase(Ease.InBack).OnComplete(_HandleUnlockTweenComplete));
    }

    private string _GetShownState(SelectModel level)
    {
        AbstractSinglePlayerGameModeModel gameMode = level as AbstractSinglePlayerGameModeModel;
        if (gameMode == null || gameMode.progressModel == null)
        {
            return "LOCKED";
        }

        string state = gameMode.progressModel.state.value;
        // a completion the player has not seen yet is shown by ShowLevelComplete
        if (state == "COMPLETED" && gameMode.progressModel.seenState != "COMPLETED")
        {
            return "UNLOCKED";
        }
        return state;
    }

    private string _GetBackgroundResource(SelectModel level)
    {
        if (level is SinglePlayerRaceGameModeModel)
        {
            return "RACE_ELEMENT_BACKGROUND";
        }
        if (level is SinglePlayerSurvivalGameModeModel)
        {
            return "SURVIVAL_ELEMENT_BACKGROUND";
        }
        return "PUZZLE_ELEMENT_BACKGROUND";
    }

    private void _SetLevelState(GameObject level, string state)
    {
        level.FindChildByName("Locked").SetActive(state == "LOCKED");
        level.FindChildByName("Medal").SetActive(state == "COMPLETED");
    }

    private void _UpdateSelected()
    {
        for (int i = 0; i < _levels.Count; i++)
        {
            _levels[i].FindChildByName("Selected").SetActive(i == _selectedIndex);
        }
    }

    private void _OnNoMove(Vector2 direction)
    {
        if (noMove != null)
        {
            noMove(direction);
        }
    }

    private void _OnLevelUnlockComplete()
    {
        if (levelUnlockComplete != null)
        {
            levelUnlockComplete();
        }
    }

    private void _OnWorldUnlockComplete()
    {
        if (worldUnlockComplete != null)
        {
            worldUnlockComplete();
        }
    }

    private void _OnSelect()
    {
        if (select != null)
        {
            select();
        }
    }

    private void _HandleUnlockTweenComplete()
    {
        _locked.SetActive(false);
        _locked.transform.localScale = Vector3.one;
        _OnWorldUnlockComplete();
    }

    private void _HandleLevelMouseEnter(int index)
    {
        if (!enableInput || index == _selectedIndex)
        {
            return;
        }

        _selectedIndex = index;
        AbstractBricksStateController.PlayMenuSelectSound();
        _UpdateSelected();
    }

    private void _HandleLevelClicked(int index)
    {
        if (!enableInput)
        {
            return;
        }

        _selectedIndex = index;
        _UpdateSelected();
        _OnSelect();
    }
}
