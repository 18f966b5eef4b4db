/*
 * Wraps one menu button. It attaches a MouseEventHandler to the button and raises clicked again
 * with itself as the argument. Setting languageId pushes the id into every UILanguageLabel under
 * the button and refreshes each label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used by NavigationMenu.  Contains information about individual buttons contained there
/// </summary>
public class NavigationMenuItem : ICleanup
{
	public event Action<NavigationMenuItem> clicked;

	public string actionName;

	public string languageId
	{
		get { return _languageId; }
		set { _SetLangaugeId(value); }
	}

	private string _languageId;
	private GameObject _skin;
	private MouseEventHandler _mouseEventHandler;

	public NavigationMenuItem(GameObject skin, string languageIdIn, string actionNameIn)
	{
		_skin = skin;
		// _skin must already be set, because the languageId setter searches its children.
		languageId = languageIdIn;
		actionName = actionNameIn;
		_mouseEventHandler = skin.AddComponent<MouseEventHandler>();
		_mouseEventHandler.click += _HandleClicked;
	}

	public void Cleanup()
	{
		if (_mouseEventHandler != null)
		{
			// Detaching stops later clicks on the button from reaching the menu.
			_mouseEventHandler.click -= _HandleClicked;
		}
	}

	public void SetActive(bool active)
	{
		_skin.SetActive(active);
	}

	private void _HandleClicked()
	{
		if (clicked != null)
		{
			clicked(this);
		}
	}

	private void _SetLangaugeId(string langaugeIdIn)
	{
		_languageId = langaugeIdIn;
		List<UILanguageLabel> labels = WBTools.GetComponentsInChildrenRecursively<UILanguageLabel>(_skin);
		foreach (UILanguageLabel label in labels)
		{
			label.languageID = langaugeIdIn;
			label.UpdateLabel();
		}
	}
}
