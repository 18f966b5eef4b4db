/*
 * One selectable button. The constructor instantiates a RECT_BUTTON prefab under the given canvas
 * at yPos, sets its label and hides the SelectedImage child, and GetAction returns the stored
 * callback. Setting selected toggles that image, and while selected, Update pulses the button's
 * alpha.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PauseMenuItem : IUpdatable
{
	private event Action _action;

	private GameObject _button;
	private GameObject _selectedImage;
	private CanvasGroup _canvasGroup;

	private bool _selected;

	public PauseMenuItem(GameObject popupCanvas, float yPos, string itemText, Action action)
	{
		_button = Singleton<ResourceManager>.instance.InstantiateByName("RECT_BUTTON", Vector3.zero, popupCanvas);
		_selectedImage = WBTools.FindChildByName(_button, "SelectedImage");
		_selectedImage.SetActive(false);

		_action = action;

		Vector3 tempPos = _button.transform.localPosition;
		tempPos.y = yPos;
		_button.transform.localPosition = tempPos;

		GameObject textGO = WBTools.FindChildByName(_button, "Text");
		textGO.GetComponent<Text>().text = itemText;

		_canvasGroup = _button.GetComponent<CanvasGroup>();
	}

	public bool selected
	{
		get
		{
			return _selected;
		}
		set
		{
			_SetSelected(value);
		}
	}

	public Action GetAction()
	{
		return _action;
	}

	public void Update()
	{
		if (_selected)
		{
			float currentTime = Time.realtimeSinceStartup;
			// Alpha swings between 0.5 and 1.0 with a period of about 0.42 seconds, using real
			// time so it keeps pulsing while the game is paused.
			_canvasGroup.alpha = Mathf.Sin(currentTime * 15f) / 4f + 0.75f;
		}
	}

	private void _SetSelected(bool value)
	{
		if (value != _selected)
		{
			_selected = value;
			_OnSelectChanged();
		}
	}

	private void _OnSelectChanged()
	{
		_selectedImage.SetActive(selected);
		if (!selected)
		{
			// Deselecting restores full alpha so the item isn't left mid-pulse.
			_canvasGroup.alpha = 1f;
		}
	}
}
