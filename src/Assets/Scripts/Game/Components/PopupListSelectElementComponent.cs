using UnityEngine;
using System;
using TMPro;

/// <summary>
/// One item of a ListSelectComponent: a label with the item's text, and a "Selected" look that is
/// shown while the item is the selected one. Can be pointed at and clicked with the mouse.
/// </summary>
public class PopupListSelectElementComponent : ICleanup
{
	public event Action<PopupListSelectElementComponent> click;
	public event Action<PopupListSelectElementComponent> mouseEnter;

	public SelectModel model
	{
		get;
		private set;
	}

	public GameObject skin
	{
		get;
		private set;
	}

	public bool selected
	{
		get { return _selected; }
		set { _SetSelected(value); }
	}

	private bool _selected;
	private GameObject _selectedObject;
	private GameObject _deselectedObject;
	private MouseEventHandler _mouseEventHandler;

	public PopupListSelectElementComponent(SelectModel modelIn, GameObject container) : this(modelIn, container, "POPUP_LIST_ITEM")
	{
	}

	protected PopupListSelectElementComponent(SelectModel modelIn, GameObject container, string resourceName)
	{
		model = modelIn;
		skin = Singleton<ResourceManager>.instance.InstantiateByName(resourceName, Vector3.zero, container);

		GameObject label = WBTools.FindChildByName(skin, "Label");
		if (label != null)
		{
			label.GetComponent<TextMeshProUGUI>().text = LanguageManager.Gets(model.name);
		}

		_selectedObject = WBTools.FindChildByName(skin, "Selected");
		_deselectedObject = WBTools.FindChildByName(skin, "Deselected");

		_mouseEventHandler = skin.AddComponent<MouseEventHandler>();
		_mouseEventHandler.click += _HandleClick;
		_mouseEventHandler.mouseEnter += _HandleMouseEnter;

		_SetSelected(false);
	}

	public virtual void Cleanup()
	{
		if (_mouseEventHandler != null)
		{
			_mouseEventHandler.click -= _HandleClick;
			_mouseEventHandler.mouseEnter -= _HandleMouseEnter;
			_mouseEventHandler = null;
		}

		if (skin != null)
		{
			GameObject.Destroy(skin);
			skin = null;
		}
	}

	protected virtual void _SetSelected(bool value)
	{
		_selected = value;

		if (_selectedObject != null)
		{
			_selectedObject.SetActive(value);
		}

		if (_deselectedObject != null)
		{
			_deselectedObject.SetActive(!value);
		}
	}

	private void _HandleClick()
	{
		if (click != null)
		{
			click(this);
		}
	}

	private void _HandleMouseEnter()
	{
		if (mouseEnter != null)
		{
			mouseEnter(this);
		}
	}
}
