/*
 * Presents the game's worlds as a horizontal row of panels, one WorldSelectListElementComponent
 * per world, placed 1920 units apart inside a shared container, and scrolls that container so the
 * selected world sits at the origin. A single selected index drives everything. _NextWorld,
 * _PreviousWorld, MoveToIndex, GoToWorld and _HandleNoMove change it and then call
 * _UpdateSelected. That method moves the noMove subscription, raises highlight, moves the
 * container and refreshes the arrows. Input arrives from arrow clicks, from per-controller actions
 * on the input layer, and from edge pushes reported by the selected item, and item events are
 * re-raised as this class's own events.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelDisplay : ICleanup
{
    /// <summary>
    /// Parallel to _worldItems: entry i of each describes the same world, so an index found in one
    /// is used directly in the other.
    /// </summary>
    private List<SelectModel> _worlds;
    private List<WorldSelectListElementComponent> _worldItems;
    /// <summary>
    /// The only item subscribed to noMove; _UpdateSelected moves that subscription whenever the
    /// selection changes.
    /// </summary>
    private WorldSelectListElementComponent _selectedItem;

    private GameObject _rightArrow;
    private GameObject _leftArrow;

    private GameObject _listItemContainer;
    private int _selectedIndex;

    private DG.Tweening.Tweener _listMoveTween;

    /// <summary>
    /// Suffixes appended to action prefixes such as NEXT or CONTINUE when matching input layer
    /// actions.
    /// </summary>
    private string[] _controllers;

    private InputActionLayer _inputLayer;

    private MouseEventHandler _leftMouseEventHandler;
    private MouseEventHandler _rightMouseEventHandler;

    /// <summary>
    /// Defaults to false, so _HandleAction ignores all input until the enableInput setter is called
    /// with true.
    /// </summary>
    private bool _enableInput;

    public event Action<SelectModel, WorldModel, string> select;
    public event Action<SelectModel> highlight;
    public event Action worldMoveComplete;
    public event Action worldUnlockComplete;
    public event Action levelCompleteAnimationComplete;

    public bool enableInput
    {
        get
        {
            return _enableInput;
        }

        set
        {
            _SetEnableInput(value);
        }
    }

    public LevelDisplay(GameObject gameObject, List<SelectModel> worlds, string[] controllers, InputActionLayer inputLayer)
    {
        _worlds = worlds;
        _controllers = controllers;
        _worldItems = new List<WorldSelectListElementComponent>();

        // Children named ArrowPrevious and ArrowNext must exist under gameObject; clicks on them
        // step one world back or forward.
        _leftArrow = gameObject.FindChildByName("ArrowPrevious");
        _leftMouseEventHandler = _leftArrow.AddComponent<MouseEventHandler>();
        _leftMouseEventHandler.click += _HandleLeftClicked;

        _rightArrow = gameObject.FindChildByName("ArrowNext");
        _rightMouseEventHandler = _rightArrow.AddComponent<MouseEventHandler>();
        _rightMouseEventHandler.click += _HandleRightClicked;

        // Every item is parented to this container, so moving the container alone scrolls the
        // whole row.
        _listItemContainer = new GameObject();
        _listItemContainer.name = "ListItemContainer";
        _listItemContainer.transform.SetParent(gameObject.transform, false);
        _listItemContainer.transform.localPosition = Vector3.zero;

        for (int i = 0; i < _worlds.Count; ++i)
        {
            var world = _worlds[i] as WorldModel;
            var item = new WorldSelectListElementComponent(world, _listItemContainer);
            item.levelUnlockComplete += _HandleShowLevelComplete;
            item.worldUnlockComplete += _HandleWorldUnlockComplete;
            item.select += _HandleSelect;

            // Items sit 1920 units apart: with three worlds they land at x = 0, 1920 and 3840.
            item.skin.transform.localPosition = new Vector3(i * 1920, 0);
            _worldItems.Add(item);
        }

        _selectedIndex = 0;
        // Highlight fires here during construction, before any outside handler can have
        // subscribed.
        _UpdateSelected(false);

        _inputLayer = inputLayer;
        _inputLayer.action += _HandleAction;
    }

    /// <summary>
    /// Removes noMove from every item, not only the selected one; removing a handler that was never
    /// added leaves a C# event unchanged.
    /// </summary>
    public void Cleanup()
    {
        if (_rightMouseEventHandler != null)
        {
            _rightMouseEventHandler.click -= _HandleRightClicked;
        }

        if (_leftMouseEventHandler != null)
        {
            _leftMouseEventHandler.click -= _HandleLeftClicked;
        }

        if (_worldItems != null)
        {
            foreach (var item in _worldItems)
            {
                item.noMove -= _HandleNoMove;
                item.levelUnlockComplete -= _HandleShowLevelComplete;
                item.worldUnlockComplete -= _HandleWorldUnlockComplete;
                item.select -= _HandleSelect;

                item.Cleanup();
            }

            _worldItems.Clear();
        }

        // Killing the move tween without completing it keeps its OnComplete from raising
        // worldMoveComplete after cleanup.
        if (_listMoveTween != null && _listMoveTween.IsActive())
        {
            _listMoveTween.Kill();
        }

        _listMoveTween = null;

        if (_inputLayer != null)
        {
            _inputLayer.action -= _HandleAction;
        }
    }

    /// <summary>
    /// Shows the level complete animation on the specified world/level
    /// </summary>
    /// <param name="world">World where the level is located</param>
    /// <param name="level">Level to complete</param>
    /// <param name="playAudio">If true, use audio for the animation, if false mute audio</param>
    public void ShowLevelComplete(WorldModel world, SelectModel level, bool playAudio)
    {
        // Both world and level must be present in their lists; otherwise IndexOf returns -1 and
        // the list indexer throws ArgumentOutOfRangeException.
        int worldIndex = _worlds.IndexOf(world);
        int levelIndex = world.gameModes.IndexOf(level);

        var item = _worldItems[worldIndex];
        item.ShowLevelComplete(levelIndex, playAudio);
    }

    public void MoveToIndex(int index, int selectedLevel)
    {
        // Out-of-range indexes are ignored, leaving the current world and level unchanged.
        if (index >= 0 && index < _worldItems.Count)
        {
            _selectedIndex = index;
            // Passing true jumps without a tween and raises worldMoveComplete before
            // SelectSpecificLevel runs.
            _UpdateSelected(true);

            if (_selectedItem != null)
            {
                _selectedItem.SelectSpecificLevel(selectedLevel);
            }
        }
    }

    /// <summary>
    /// Goes to the world specified without moving through the worlds in the list (used for revealing unlocked worlds)
    /// </summary>
    /// <param name="world">World to move to</param>
    public void GoToWorld(WorldModel world)
    {
        // Takes the animated path, so worldMoveComplete fires only when the 0.3 second tween ends;
        // ShowWorldUnlockEffect waits on that event.
        _selectedIndex = _worlds.IndexOf(world);
        _UpdateSelected(false);

    }

    /// <summary>
    /// Displays animations associated with the unlocking of a world
    /// </summary>
    /// <param name="world">World to unlock</param>
    public void UnlockWorld(WorldModel world)
    {
        int index = _worlds.IndexOf(world);
        _worldItems[index].ShowUnlock();
    }

    /// <summary>
    /// Returns the selected item's level, which can be null; _HandleSelect and the CONTINUE branch
    /// check for that before selecting.
    /// </summary>
    public SelectModel GetSelectedLevel()
    {
        //We assume we don't need to check for null if the user is in the menu
        return _worldItems[_selectedIndex].selected;
    }

    public SelectModel GetSelectedWorld()
    {
        //We assume we don't need to check for null if the user is in the menu
        return _worlds[_selectedIndex];
    }

    /// <summary>
    /// With a single world both arrows are hidden, since index 0 is also the last index.
    /// </summary>
    private void _UpdateArrows()
    {
        if (_selectedIndex == 0)
        {
            _leftArrow.SetActive(false);
        }
        else
        {
            _leftArrow.SetActive(true);
        }

        if (_selectedIndex == _worldItems.Count - 1)
        {
            _rightArrow.SetActive(false);
        }
        else
        {
            _rightArrow.SetActive(true);
        }
    }

    private void _OnHighlight(SelectModel selectModel)
    {
        if (highlight != null)
        {
            highlight(selectModel);
        }
    }

    private void _OnSelect(SelectModel gameModeModel, WorldModel worldModel, string controllerId)
    {
        if (select != null)
        {
            select(gameModeModel, worldModel, controllerId);
        }
    }

    private void _OnWorldMoveComplete()
    {
        if (worldMoveComplete != null)
        {
            worldMoveComplete();
        }
    }

    private void _OnWorldUnlockComplete()
    {
        if (worldUnlockComplete != null)
        {
            worldUnlockComplete();
        }
    }

    private void _OnLevelCompleteAnimationComplete()
    {
        if (levelCompleteAnimationComplete != null)
        {
            levelCompleteAnimationComplete();
        }
    }

    /// <summary>
    /// Order matters: the noMove subscription follows the new item, any running move is killed so
    /// the next one starts from the container's current x, and highlight fires before the move
    /// begins.
    /// </summary>
    private void _UpdateSelected(bool forceImmediate = false)
    {
        if (_selectedItem != null)
        {
            _selectedItem.noMove -= _HandleNoMove;
        }

        _selectedItem = _worldItems[_selectedIndex];

        if (_selectedItem != null)
        {
            _selectedItem.noMove += _HandleNoMove;
        }

        if (_listMoveTween != null && _listMoveTween.IsActive())
        {
            _listMoveTween.Kill();
            _listMoveTween = null;
        }

        _OnHighlight(_selectedItem.world);

        if (forceImmediate)
        {
            var itemPosition = _listItemContainer.transform.localPosition;
            // Offsets the current x by index*1920: from x = 0 with index 2 the container lands at
            // -3840, matching the tween target.
            itemPosition.x -= _selectedIndex * 1920;
            _listItemContainer.transform.localPosition = itemPosition;

            // The immediate path raises worldMoveComplete synchronously, inside this call.
            _HandleWorldMoveComplete();
        }
        else
        {
            // Tweens to -index*1920 over 0.3 seconds, so index 1 slides the container to -1920 and
            // brings the item placed at 1920 to the origin.
            _listMoveTween = _listItemContainer.transform.DOLocalMoveX(-_selectedIndex * 1920, 0.3f).OnComplete(_HandleWorldMoveComplete);
        }

        _UpdateArrows();
    }

    private void _NextWorld()
    {
        if (_selectedIndex < _worlds.Count - 1)
        {
            ++_selectedIndex;
            _UpdateSelected(false);
        }
    }

    private void _PreviousWorld()
    {
        if (_selectedIndex > 0)
        {
            --_selectedIndex;
            _UpdateSelected(false);
        }
    }

    private void _HandleShowLevelComplete()
    {
        _OnLevelCompleteAnimationComplete();
    }

    private void _HandleWorldUnlockComplete()
    {
        _OnWorldUnlockComplete();
    }

    private void _HandleWorldMoveComplete()
    {
        _OnWorldMoveComplete();
    }

    private void _HandleSelect()
    {
        if (_selectedItem.selected != null)
        {
            _OnSelect(_selectedItem.selected, _selectedItem.world, "KEYBOARD");
        }
    }

    /// <summary>
    /// Called when the selected item raises noMove; only the sign of x matters, positive stepping
    /// forward and negative back, each clamped to the list bounds, and y is ignored.
    /// </summary>
    private void _HandleNoMove(Vector2 dir)
    {
        if (dir.x > 0 && _selectedIndex < _worlds.Count - 1)
        {
            ++_selectedIndex;
            _UpdateSelected(false);
        }

        if (dir.x < 0 && _selectedIndex > 0)
        {
            --_selectedIndex;
            _UpdateSelected(false);
        }
    }

    /// <summary>
    /// Each action id is a prefix joined to a controller suffix, e.g. NEXTKEYBOARD; only values
    /// above 0 count, and the first controller that matches ends the loop.
    /// </summary>
    protected void _HandleAction(string actionId, float value)
    {
        if (!_enableInput)
        {
            return;
        }

        foreach (var controller in _controllers)
        {
            if (actionId == "NEXT" + controller && value > 0)
            {
                _NextWorld();
                break;
            }
            else if (actionId == "PREVIOUS" + controller && value > 0)
            {
                _PreviousWorld();
                break;
            }
            else if (actionId == "UP" + controller && value > 0)
            {
                // Up sends y = -1 and down sends y = 1 to the current world's item.
                _worldItems[_selectedIndex].Move(new Vector2(0, -1));
                break;
            }
            else if (actionId == "DOWN" + controller && value > 0)
            {
                _worldItems[_selectedIndex].Move(new Vector2(0, 1));
                break;
            }
            else if (actionId == "LEFT" + controller && value > 0)
            {
                _worldItems[_selectedIndex].Move(new Vector2(-1, 0));
                break;
            }
            else if (actionId == "RIGHT" + controller && value > 0)
            {
                _worldItems[_selectedIndex].Move(new Vector2(1, 0));
                break;
            }
            else if (actionId == "CONTINUE" + controller && value > 0)
            {
                // CONTINUE reports the matching controller, whereas the item's own select path in
                // _HandleSelect always reports KEYBOARD.
                if (_selectedItem.selected != null)
                {
                    _OnSelect(_selectedItem.selected, _selectedItem.world, controller);
                }
                break;
            }
        }
    }


    private void _HandleLeftClicked()
    {
        _PreviousWorld();
    }

    private void _HandleRightClicked()
    {
        _NextWorld();
    }

    /// <summary>
    /// Every item gets the same flag, so item-level navigation follows this display's state.
    /// </summary>
    private void _SetEnableInput(bool val)
    {
        _enableInput = val;

        foreach (var item in _worldItems)
        {
            item.enableInput = val;
        }
    }
}
