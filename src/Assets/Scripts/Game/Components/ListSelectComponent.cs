using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A vertical list of items (e.g. the buttons of a popup), one of them selected.
/// UP / DOWN move the selection, CONTINUE picks the selected item (select event); so does a mouse click.
/// Listens to the input layer on top when it is made, while its container is shown; the owner can also pass
/// actions on with ReceiveGameAction. Only the given controllers (default: all) steer it.
/// </summary>
public class ListSelectComponent : ICleanup
{
	public event Action<SelectModel, string> select;

	private List<SelectModel> _items;
	private List<PopupListSelectElementComponent> _elements;
	private GameObject _container;
	private Vector3 _position;
	private int _maxVisibleItems;
	private int _itemSpacing;
	private int _itemWidth;
	private List<string> _controllerIds;
	private InputActionLayer _inputLayer;
	private int _selectedIndex;

	public ListSelectComponent(List<SelectModel> items, GameObject container, Vector3 position, Type elementType, bool setSelected = false,
		int maxVisibleItems = 13, int itemSpacing = 60, int itemWidth = 260, string[] controllerIds = null)
	{
		_items = items;
		_container = container;
		_position = position;
		_maxVisibleItems = Math.Max(1, maxVisibleItems);
		_itemSpacing = itemSpacing;
		_itemWidth = itemWidth;
		_controllerIds = new List<string>(controllerIds != null ? controllerIds : ControllerId.ALL);

		_elements = new List<PopupListSelectElementComponent>();
		foreach (SelectModel item in _items)
		{
			PopupListSelectElementComponent element = (PopupListSelectElementComponent)Activator.CreateInstance(elementType, new object[] { item, _container });
			element.click += _HandleElementClick;
			element.mouseEnter += _HandleElementMouseEnter;

			RectTransform rectTransform = element.skin.GetComponent<RectTransform>();
			if (rectTransform != null)
			{
				Vector2 sizeDelta = rectTransform.sizeDelta;
				sizeDelta.x = _itemWidth;
				rectTransform.sizeDelta = sizeDelta;
			}

			_elements.Add(element);
		}

		_selectedIndex = setSelected && _items.Count > 0 ? 0 : -1;

		_inputLayer = Singleton<InputActionManager>.instance.inputLayer;
		if (_inputLayer != null)
		{
			_inputLayer.action += _HandleAction;
		}

		Update();
	}

	public void Cleanup()
	{
		if (_inputLayer != null)
		{
			_inputLayer.action -= _HandleAction;
			_inputLayer = null;
		}

		foreach (PopupListSelectElementComponent element in _elements)
		{
			element.click -= _HandleElementClick;
			element.mouseEnter -= _HandleElementMouseEnter;
			element.Cleanup();
		}
		_elements.Clear();
	}

	public void Select(int index)
	{
		if (index >= 0 && index < _items.Count)
		{
			_selectedIndex = index;
		}
	}

	/// <summary>Brings the look of the list up to date: which item is selected, and where the items are.</summary>
	public void Update()
	{
		int firstVisible = 0;
		if (_selectedIndex >= _maxVisibleItems)
		{
			firstVisible = _selectedIndex - _maxVisibleItems + 1;
		}

		for (int i = 0; i < _elements.Count; i++)
		{
			PopupListSelectElementComponent element = _elements[i];
			if (element.skin == null)
			{
				continue;
			}

			bool visible = i >= firstVisible && i < firstVisible + _maxVisibleItems;
			element.skin.SetActive(visible);
			element.selected = i == _selectedIndex;

			Vector3 position = _position + new Vector3(0f, -(i - firstVisible) * _itemSpacing, 0f);
			RectTransform rectTransform = element.skin.GetComponent<RectTransform>();
			if (rectTransform != null)
			{
				rectTransform.anchoredPosition = new Vector2(position.x, position.y);
			}
			else
			{
				element.skin.transform.localPosition = position;
			}
		}
	}

	public void ReceiveGameAction(string actionId, float value, List<string> controllerIds)
	{
		_HandleGameAction(actionId, value, controllerIds != null ? controllerIds : _controllerIds);
	}

	private void _HandleAction(string actionId, float value)
	{
		if (_container == null || !_container.activeInHierarchy)
		{
			return;
		}

		_HandleGameAction(actionId, value, _controllerIds);
	}

	private void _HandleGameAction(string actionId, float value, List<string> controllerIds)
	{
		if (value <= 0f || _items.Count == 0)
		{
			return;
		}

		foreach (string controllerId in controllerIds)
		{
			if (actionId == "UP" + controllerId)
			{
				_MoveSelection(-1);
				return;
			}

			if (actionId == "DOWN" + controllerId)
			{
				_MoveSelection(1);
				return;
			}

			if (actionId == "CONTINUE" + controllerId)
			{
				if (_selectedIndex >= 0)
				{
					_OnSelect(_items[_selectedIndex], controllerId);
				}
				return;
			}
		}
	}

	private void _MoveSelection(int direction)
	{
		int index = _selectedIndex < 0 ? 0 : Math.Max(0, Math.Min(_items.Count - 1, _selectedIndex + direction));
		if (index != _selectedIndex)
		{
			_selectedIndex = index;
			AbstractBricksStateController.PlayMenuSelectSound();
			Update();
		}
	}

	private void _OnSelect(SelectModel item, string controllerId)
	{
		if (select != null)
		{
			select(item, controllerId);
		}
	}

	private void _HandleElementMouseEnter(PopupListSelectElementComponent element)
	{
		int index = _elements.IndexOf(element);
		if (index >= 0 && index != _selectedIndex)
		{
			_selectedIndex = index;
			AbstractBricksStateController.PlayMenuSelectSound();
			Update();
		}
	}

	private void _HandleElementClick(PopupListSelectElementComponent element)
	{
		int index = _elements.IndexOf(element);
		if (index >= 0)
		{
			_selectedIndex = index;
			Update();
			_OnSelect(element.model, "KEYBOARD");
		}
	}
}
