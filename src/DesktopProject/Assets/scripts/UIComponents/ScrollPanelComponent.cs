/*
 * Drives a scrolling carousel over a list of SelectModel values that wraps around at both ends.
 * Renderers are built for the unwrapped integer positions within two of the current index, and
 * each takes its list entry by modulo. They are placed and faded by their distance from a float
 * scroll position that DOTween animates toward the current index. Input comes from the given
 * InputActionLayer or the global InputManager while enabled, and also from the mouse wheel and
 * arrow clicks. Moving raises change and scrollMove, confirming raises selected, and Cleanup drops
 * the subscriptions and destroys the renderers.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollPanelComponent : ICleanup
{
	public event Action<SelectModel, int> change;
	public event Action<SelectModel, int, string> selected;
	public event Action<ScrollPanelItemRenderer> itemAdded;
	public event Action scrollMove;
	public event Action mouseOver;

	public bool enabled
	{
		get { return _enabled; }
		set { _SetEnabled(value); }
	}

	public bool visible
	{
		get
		{
			return _visible;
		}
		set
		{
			_SetVisible(value);
		}
	}

	public bool tweenActive
	{
		get
		{
			// True only while a tween runs and input during tweens is disallowed, so callers can
			// hold off actions until the scroll settles.
			return !_allowInputDuringTween && _tween != null && _tween.IsActive();
		}
	}
	public SelectModel selectedValue
	{
		get { return _GetSelectedValue(); }
	}

	public int selectedIndex
	{
		get { return _GetSelectedIndex(); }
	}

	public List<string> controllerIds
	{
		get { return _controllerIds; }
		set { _SetControllerIds(value); }
	}

	private bool _visible = true;
	private bool _enabled;
	/// <summary>
	/// When true and the panel is disabled, _Update keeps only the current renderer.
	/// </summary>
	private bool _removeListOnDisabled = true;
	private List<SelectModel> _items;
	/// <summary>
	/// Keyed by unwrapped index, which may be negative or past the list end. With 3 items, key -1
	/// shows item 2.
	/// </summary>
	private Dictionary<int, ScrollPanelItemRenderer> _itemsByIndex;
	private int _currentIndex;
	/// <summary>
	/// Animated position that lags behind _currentIndex during a tween; it drives placement and
	/// fading.
	/// </summary>
	private float _currentScrollIndex;
	private Type _itemRenderer;
	private GameObject _itemHighlight;
	private GameObject _itemContainer;
	private GameObject _arrowNext;
	private GameObject _arrowPrevious;
	private GameObject _arrowUpDisabled;
	private GameObject _arrowDownDisabled;
	private InputActionLayer _inputLayer;
	private string _direction;
	private Tweener _tween;
	private List<string> _controllerIds;
	private MouseEventHandler _mouseEventHandler;
	private MouseEventHandler _nextMouseHandler;
	private MouseEventHandler _previousMouseHandler;

	private int _xSpacing;
	private bool _allowInputDuringTween;

	private const int _ITEM_MARGIN = 2;
	private const int _ITEM_Y_SPACING = 430;
	private const int _ITEM_X_SPACING = 2000;
	/// <summary>
	/// The wheel is ignored while the scroll position is 0.75 or more from its target.
	/// </summary>
	private const float _MIN_DISTANCE_BETWEEN_SCROLL = 0.75f;

	public const string HORIZONTAL = "HORIZONTAL";
	public const string VERTICAL = "VERTICAL";

	/// <summary>
	/// _enabled starts false, so keyboard or controller input is only subscribed once enabled is
	/// set. The change and itemAdded events raised in here happen before outside handlers can
	/// attach; use GetItemRenderers to reach the renderers built now.
	/// </summary>
	public ScrollPanelComponent(GameObject skin, List<SelectModel> items, Type itemRenderer, InputActionLayer inputLayer, int setCurrentIndex = 0,
		List<string> controllers = null, string direction = VERTICAL, int xSpacing = _ITEM_X_SPACING, bool allowInputDuringTween = true, bool removeListOnDisabled = true)
	{
		_mouseEventHandler = skin.AddComponent<MouseEventHandler>();
		_mouseEventHandler.scroll += _HandleScroll;
		_mouseEventHandler.mouseEnter += _HandleMouseOver;
		_direction = direction;
		_inputLayer = inputLayer;
		_itemHighlight = WBTools.FindChildByName(skin, "ItemHighlight");
		_itemContainer = WBTools.FindChildByName(skin, "ItemContainer");
		_arrowNext = WBTools.FindChildByName(skin, "ArrowNext");
		_arrowPrevious = WBTools.FindChildByName(skin, "ArrowPrevious");
		_arrowUpDisabled = WBTools.FindChildByName(skin, "ArrowNextDisabled");
		_arrowDownDisabled = WBTools.FindChildByName(skin, "ArrowPreviousDisabled");
		_itemRenderer = itemRenderer;
		_itemsByIndex = new Dictionary<int, ScrollPanelItemRenderer>();
		_items = items;
		_currentIndex = setCurrentIndex;
		_currentScrollIndex = _currentIndex;
		_xSpacing = xSpacing;
		_allowInputDuringTween = allowInputDuringTween;
		_removeListOnDisabled = removeListOnDisabled;
		// A null list becomes one empty suffix, so input ids such as UP are matched without a
		// controller suffix.
		_SetControllerIds(controllers);

		if (_itemHighlight != null)
		{
			_itemHighlight.SetActive(false);
		}

		if (_arrowNext != null)
		{
			_arrowNext.SetActive(false);
			_nextMouseHandler = _arrowNext.AddComponent<MouseEventHandler>();
			_nextMouseHandler.click += _HandleNextClicked;
		}

		if (_arrowPrevious != null)
		{
			_arrowPrevious.SetActive(false);
			_previousMouseHandler = _arrowPrevious.AddComponent<MouseEventHandler>();
			_previousMouseHandler.click += _HandlePreviousClicked;
		}

		_UpdateCurrentIndex(true);
	}

	public void Cleanup()
	{
		if (_mouseEventHandler != null)
		{
			_mouseEventHandler.scroll -= _HandleScroll;
			_mouseEventHandler.mouseEnter -= _HandleMouseOver;
		}

		if (_nextMouseHandler != null)
		{
			_nextMouseHandler.click -= _HandleNextClicked;
		}

		if (_previousMouseHandler != null)
		{
			_previousMouseHandler.click -= _HandlePreviousClicked;
		}
		foreach (var key in _itemsByIndex.Keys)
		{
			_itemsByIndex[key].Cleanup();
		}
		_itemsByIndex.Clear();

		// Unsubscribes from whichever source _SetEnabled used, and only touches InputManager if it
		// still exists.
		if (_inputLayer != null)
		{
			_inputLayer.action -= _HandleInput;
		}
		else if (MonoBehaviourSingleton<InputManager>.exists)
		{
			MonoBehaviourSingleton<InputManager>.instance.action -= _HandleInput;
		}

		_CleanupTween();
	}

	private void _CleanupTween()
	{
		if (_tween != null && _tween.IsActive())
		{
			// Kill(false) stops the tween where it is rather than jumping it to its end value.
			_tween.Kill(false);
		}

		_tween = null;
	}

	/// <summary>
	/// Discards every renderer and rebuilds around the unchanged _currentIndex without raising
	/// change. The index then maps onto the new list by modulo.
	/// </summary>
	public void SetItems(List<SelectModel> items)
	{
		_items = items;
		foreach (var key in _itemsByIndex.Keys)
		{
			_itemsByIndex[key].Cleanup();
		}
		_itemsByIndex.Clear();
		_UpdateCurrentIndex(false);
	}

	/// <summary>
	/// Jumps without animation. _UpdateCurrentIndex lays items out against the old scroll position,
	/// so the scroll position is snapped afterward and _Update runs again to place them.
	/// </summary>
	public void SetIndex(int index)
	{
		_currentIndex = index;
		_CleanupTween();
		_UpdateCurrentIndex(true);
		_currentScrollIndex = _currentIndex;
		_Update();
	}

	public List<ScrollPanelItemRenderer> GetItemRenderers()
	{
		return new List<ScrollPanelItemRenderer>(_itemsByIndex.Values);
	}

	public ScrollPanelItemRenderer GetCurrentItemRenderer()
	{
		if (_itemsByIndex.ContainsKey(_currentIndex))
		{
			return _itemsByIndex[_currentIndex];
		}

		return null;
	}

	public void SelectCurrent(string controller)
	{
		_OnSelected(controller);
	}

	private void _Update()
	{
		foreach (var index in _itemsByIndex.Keys)
		{
			// With scroll position 1.5, the item at index 3 has distance -1.5: y -645 when
			// vertical, x 1.5 times _xSpacing when horizontal. The item at index 2 gets visibility
			// 0.5, and values below zero go to the renderer unchanged.
			float distance = _currentScrollIndex - index;
			ScrollPanelItemRenderer item = _itemsByIndex[index];

			if (_direction == VERTICAL)
			{
				item.skin.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, distance * _ITEM_Y_SPACING);
			}

			else if (_direction == HORIZONTAL)
			{
				item.skin.GetComponent<RectTransform>().anchoredPosition = new Vector2(-distance * _xSpacing, 0f);
			}

			item.SetVisibility(1f - Mathf.Abs(index - _currentScrollIndex));
		}

		int currentIndex = _currentIndex;
		// Margin 2 keeps five renderers. Margin 0 when disabled with _removeListOnDisabled keeps
		// only the current one.
		int offset = enabled == false && _removeListOnDisabled ? 0 : _ITEM_MARGIN;

		// Keys are collected first because the dictionary can't be changed while it is being
		// enumerated.
		List<int> keysToBeRemoved = new List<int>();
		// Remove any items that aren't on screen
		foreach (var key in _itemsByIndex.Keys)
		{
			if (!_itemsByIndex.ContainsKey(key))
			{
				continue;
			}

			// The window follows the integer target index, not the animated scroll position, so
			// items scrolling out are removed on the next update.
			if (key < currentIndex - offset || key > currentIndex + offset)
			{
				keysToBeRemoved.Add(key);
			}
		}

		foreach (var key in keysToBeRemoved)
		{
			_itemsByIndex[key].Cleanup();
			_itemsByIndex.Remove(key);
		}
	}

	private void _UpdateCurrentIndex(bool dispatchChangeEvent = true)
	{
		// Create items up to two indices away from current index
		for (int i = _currentIndex - _ITEM_MARGIN; i <= _currentIndex + _ITEM_MARGIN; i++)
		{
			// The list must not be empty, since integer modulo by zero throws. With 5 items, i -2
			// gives -2 % 5 = -2, which wraps to 3.
			int modVal = i % _items.Count;

			if (modVal < 0)
			{
				modVal += _items.Count;
			}

			// Existing renderers are reused; only keys missing from the window are built.
			if (!_itemsByIndex.ContainsKey(i))
			{
				ScrollPanelItemRenderer item = _CreateItem(_items[modVal]);
				// Passing false keeps the renderer's local layout instead of its world position.
				item.skin.transform.SetParent(_itemContainer.transform, false);
				item.skin.transform.localScale = Vector3.one;
				_itemsByIndex.Add(i, item);
			}
		}

		if (dispatchChangeEvent)
		{
			_OnChange();
		}

		_Update();
	}

	private ScrollPanelItemRenderer _CreateItem(SelectModel selectModel)
	{
		// The renderer type needs a public constructor taking one SelectModel.
		ScrollPanelItemRenderer instance = (ScrollPanelItemRenderer)Activator.CreateInstance(_itemRenderer, new object[] { selectModel });
		_OnItemAdded(instance);
		return instance;
	}

	private void _OnChange()
	{
		if (change != null)
		{
			change(selectedValue, selectedIndex);
		}
	}

	private void _OnSelected(string controllerId)
	{
		if (selected != null)
		{
			selected(selectedValue, selectedIndex, controllerId);
		}
	}

	private void _OnScrollMove()
	{
		if (scrollMove != null)
		{
			scrollMove();
		}
	}

	private void _OnItemAdded(ScrollPanelItemRenderer item)
	{
		if (itemAdded != null)
		{
			itemAdded(item);
		}
	}

	/// <summary>
	/// Next moves toward lower indices. The window and change event update at once, then a 0.3
	/// second tween carries the scroll position from wherever it stands to the new index,
	/// repositioning and pruning on each step.
	/// </summary>
	private void _Next()
	{
		_currentIndex--;
		_UpdateCurrentIndex();
		_CleanupTween();
		_tween = DOTween.To(() => _currentScrollIndex, x => _currentScrollIndex = x, _currentIndex, 0.3f).OnUpdate(_Update);
		_OnScrollMove();
	}

	/// <summary>
	/// Mirror of _Next, moving toward higher indices.
	/// </summary>
	private void _Previous()
	{
		_currentIndex++;
		_UpdateCurrentIndex();
		_CleanupTween();
		_tween = DOTween.To(() => _currentScrollIndex, x => _currentScrollIndex = x, _currentIndex, 0.3f).OnUpdate(_Update);
		_OnScrollMove();
	}

	private void _HandleInput(string id, float value)
	{
		if (!_enabled)
		{
			return;
		}

		foreach (var controller in _controllerIds)
		{
			// Each id is a direction name plus a controller suffix. When vertical, UP gives _Next
			// and DOWN gives _Previous. When horizontal, LEFT or PREVIOUS gives _Next and RIGHT or
			// NEXT gives _Previous. Only values above 0 count.
			if (_direction == HORIZONTAL &&
				   (id == "LEFT" + controller || id == "PREVIOUS" + controller) ||
				   _direction == VERTICAL &&
				   id == "UP" + controller)
			{
				if (value > 0f)
				{
					_Next();
				}
			}

			if (_direction == HORIZONTAL &&
				   (id == "RIGHT" + controller || id == "NEXT" + controller) ||
				   _direction == VERTICAL &&
				   id == "DOWN" + controller)
			{
				if (value > 0f)
				{
					_Previous();
				}
			}

			if (id == "CONTINUE" + controller && value > 0f)
			{
				// Selection is refused only while a tween runs and input during tweens is
				// disallowed.
				if (_allowInputDuringTween || _tween == null || !_tween.IsActive())
				{
					_OnSelected(controller);
				}
			}
		}
	}

	private void _HandleScroll(PointerEventData pointerData)
	{
		if (Math.Abs(_currentScrollIndex - _currentIndex) < _MIN_DISTANCE_BETWEEN_SCROLL)
		{
			// Scrolling up goes to _Next when vertical and _Previous when horizontal. A delta of 0
			// or less takes the opposite branch.
			if (pointerData.scrollDelta.y > 0)
			{
				if (_direction == VERTICAL)
				{
					_Next();
				}

				else
				{
					_Previous();
				}
			}

			else if (_direction == VERTICAL)
			{
				_Previous();
			}

			else
			{
				_Next();
			}
		}
	}

	private void _HandleMouseOver()
	{
		if (mouseOver != null)
		{
			mouseOver();
		}
	}

	private void _HandlePreviousClicked()
	{
		_Previous();
	}

	private void _HandleNextClicked()
	{
		_Next();
	}

	private int _GetSelectedIndex()
	{
		// Wraps like _UpdateCurrentIndex, so index -1 with 4 items reports 3.
		int modVal = _currentIndex % _items.Count;

		if (modVal < 0)
		{
			modVal += _items.Count;
		}

		return modVal;
	}

	private void _SetEnabled(bool val)
	{
		// Setting the same value again does nothing, so input is never subscribed twice.
		if (_enabled != val)
		{
			_enabled = val;
			_SetObjectsActive();

			if (_enabled)
			{
				if (_inputLayer != null)
				{
					_inputLayer.action += _HandleInput;
				}
				else
				{
					MonoBehaviourSingleton<InputManager>.instance.action += _HandleInput;
				}

			}
			else if (_inputLayer != null)
			{
				_inputLayer.action -= _HandleInput;
			}
			else
			{
				MonoBehaviourSingleton<InputManager>.instance.action -= _HandleInput;
			}

			// Rebuilds the window because the pruning margin depends on enabled.
			_UpdateCurrentIndex(false);
		}
	}

	private void _SetVisible(bool value)
	{
		if (_visible != value)
		{
			_visible = value;
			_SetObjectsActive();

			foreach (ScrollPanelItemRenderer item in _itemsByIndex.Values)
			{
				// Only renderers in the current window are toggled; renderers built later are not
				// hidden by this.
				item.SetActive(_visible);
			}
		}
	}

	private void _SetObjectsActive()
	{
		if (_itemHighlight != null)
		{
			// The highlight and working arrows show only when visible and enabled; the disabled
			// arrows show when visible and not enabled.
			_itemHighlight.SetActive(_visible && _enabled);
		}

		if (_arrowNext != null)
		{
			_arrowNext.SetActive(_visible && _enabled);
		}

		if (_arrowPrevious != null)
		{
			_arrowPrevious.SetActive(_visible && _enabled);
		}

		if (_arrowUpDisabled != null)
		{
			_arrowUpDisabled.SetActive(_visible && !_enabled);
		}

		if (_arrowDownDisabled != null)
		{
			_arrowDownDisabled.SetActive(_visible && !_enabled);
		}
	}

	private SelectModel _GetSelectedValue()
	{
		int modVal = _currentIndex % _items.Count;

		if (modVal < 0)
		{
			modVal += _items.Count;
		}

		return _items[modVal];
	}

	private void _SetControllerIds(List<string> value)
	{
		_controllerIds = value;

		if (_controllerIds == null)
		{
			_controllerIds = new List<string>();
			_controllerIds.Add(string.Empty);
		}
	}
}
