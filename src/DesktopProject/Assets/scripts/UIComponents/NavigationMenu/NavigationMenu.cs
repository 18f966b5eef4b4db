/*
 * Builds a container that fills the given parent and fills it with button objects created by name
 * through ResourceManager, grouping them in lists keyed by a position string. Each button is
 * wrapped in a NavigationMenuItem whose click comes back to this menu and is raised again on the
 * action event under several input-style names with value 1. Cleanup releases each item's mouse
 * subscription.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Creates a navigation menu.
/// Can dynamically set up and create new buttons
/// When created automatically sizes the UI screen to proper UI size
/// </summary>
public class NavigationMenu : ICleanup
{
	public const string NAVIGATION_MENU_INPUT = "NAVIGATION_MENU_INPUT";
	public const string RIGHT = "RIGHT";
	public const string LEFT = "LEFT";

	/// <summary>
	/// Raised with value 1 for each click, once for each name built in _HandleClicked.
	/// </summary>
	public event Action<string, float> action;

	private GameObject _menuContainer;

	private Dictionary<string, List<NavigationMenuItem>> _menuItems;
	private string _controller;

	public NavigationMenu(string controller, GameObject container)
	{
		_controller = controller;

		_menuItems = new Dictionary<string, List<NavigationMenuItem>>();

		_menuContainer = new GameObject();
		_menuContainer.name = "MenuContainer";
		// SetParent keeps the world transform by default, so the local z and the scale are reset
		// below to undo the parent's offset and scale.
		_menuContainer.transform.SetParent(container.transform);
		RectTransform containerTransform = _menuContainer.AddComponent<RectTransform>();
		containerTransform.anchorMin = new Vector2(0, 0);
		containerTransform.anchorMax = new Vector2(1, 1);
		containerTransform.pivot = new Vector2(0.5f, 0.5f);
		// Fills the parent minus 30 units on the left and right and 50 at the bottom, with the top
		// edge flush.
		containerTransform.offsetMin = new Vector2(30, 50);
		containerTransform.offsetMax = new Vector2(-30, 0);
		Vector3 localPos = containerTransform.transform.localPosition;
		localPos.z = 0;
		containerTransform.transform.localPosition = localPos;
		containerTransform.localScale = Vector3.one;
	}
	
	public void Cleanup()
	{
		if (_menuItems != null)
		{
			foreach (List<NavigationMenuItem> itemList in _menuItems.Values)
			{
				foreach (NavigationMenuItem item in itemList)
				{
					item.Cleanup();
				}
			}
		}
	}

	/// <summary>
	/// Items at one position stack upward 60 units apart, counted only within that position's list,
	/// so the third RIGHT item sits at y 120 whatever LEFT holds. An unknown position string gets a
	/// new list.
	/// </summary>
	public void AddMenuItem(NavigationMenuItemStruct itemStruct, string position = RIGHT)
	{
		if (!_menuItems.ContainsKey(position))
		{
			_menuItems.Add(position, new List<NavigationMenuItem>());
		}

		GameObject menuItem = Singleton<ResourceManager>.instance.InstantiateByName(itemStruct.resourceName, Vector3.zero, _menuContainer);
		menuItem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, _menuItems[position].Count * 60);

		NavigationMenuItem newItem = new NavigationMenuItem(menuItem, itemStruct.languageId, itemStruct.actionName);
		newItem.clicked += _HandleClicked;

		_menuItems[position].Add(newItem);
	}

	/// <summary>
	/// Searches every position list and returns the first item with that action name, or null when
	/// none matches.
	/// </summary>
	public NavigationMenuItem GetItem(string actionName)
	{
		foreach (List<NavigationMenuItem> itemList in _menuItems.Values)
		{
			foreach (NavigationMenuItem item in itemList)
			{
				if (item.actionName == actionName)
				{
					return item;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Sends the bare action name, then the name with the controller suffix when a controller was
	/// given, then the name with NAVIGATION_MENU_INPUT appended. For action BACK and controller P1,
	/// listeners get BACK, BACKP1 and BACKNAVIGATION_MENU_INPUT.
	/// </summary>
	private void _HandleClicked(NavigationMenuItem item)
	{
		if (action != null)
		{
			action(item.actionName, 1f);

			if (_controller != null)
			{
				action(item.actionName+_controller, 1f);
			}
			action(item.actionName+NAVIGATION_MENU_INPUT, 1f);
		}
	}
}

public class NavigationMenuItemStruct
{
	public string resourceName;
	public string actionName;
	public string languageId;

	/// <summary>
	/// Parameter order is resource, language id, action, which differs from the field order.
	/// </summary>
	public NavigationMenuItemStruct(string resourceNameIn, string languageIdIn, string actionNameIn)
	{
		resourceName = resourceNameIn;
		actionName = actionNameIn;
		languageId = languageIdIn;
	}
}
