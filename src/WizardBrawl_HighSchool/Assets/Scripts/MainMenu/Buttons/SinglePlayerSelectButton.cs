/*
 * Wraps an instantiated menu button prefab. The constructor sets the language id on its Title
 * child's label and attaches a MouseEventHandler. Click and mouse-enter from that handler are
 * re-raised as events that carry this button. The selected flag shows or hides the Selected child.
 * Pressed runs the action given at construction, and the owner decides when to call it. Cleanup
 * detaches the forwarding handlers but leaves the GameObject in place.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Utils;

public class SinglePlayerSelectButton : ICleanup
{
	private GameObject _button;
	private GameObject _selectedObject;

	private bool _selected;

	private Action _action;

	private MouseEventHandler _mouseEventHandler;

	public event Action<SinglePlayerSelectButton> click;

	public event Action<SinglePlayerSelectButton> mouseEnter;

	public bool selected
	{
		get
		{
			return _selected;
		}
		set
		{
			_SetSelected( value );
		}
	}

	public SinglePlayerSelectButton( string languageId, Vector3 position, GameObject parent, Action action )
	{
		_button = Singleton<ResourceManager>.instance.InstantiateByName( "SINGLE_PLAYER_SELECT_BUTTON", position, parent );

        // A fresh handler is added to each instantiated button, so buttons never share handlers.
        _mouseEventHandler = _button.AddComponent<MouseEventHandler>();
		_mouseEventHandler.click += _HandleMouseClick;
        _mouseEventHandler.mouseEnter += _HandleMouseEnter;

		_selectedObject = _button.FindChildByName( "Selected" );

		GameObject titleLabel = _button.FindChildByName( "Title" );
		UILanguageLabel uiLanguageLabel = titleLabel.GetComponent<UILanguageLabel>();
		uiLanguageLabel.languageID = languageId;

		_action = action;
	}

	public void Cleanup()
	{
        if( _mouseEventHandler != null )
        {
		    _mouseEventHandler.mouseEnter -= _HandleMouseEnter;
		    _mouseEventHandler.click -= _HandleMouseClick;
			_mouseEventHandler = null;
        }
	}

	/// <summary>
	/// A click only raises the click event; the action runs only when the owner calls Pressed.
	/// </summary>
	public void Pressed()
	{
		if( _action != null )
		{
			_action();
		}
	}

    private void _HandleMouseEnter()
    {
		if( mouseEnter != null )
		{
			mouseEnter( this );
		}
    }

    private void _HandleMouseClick()
    {
		if( click != null )
		{
			click( this );
		}
    }

	/// <summary>
	/// Selection and visibility change together, so the Selected child always matches the flag set
	/// through this property.
	/// </summary>
	private void _SetSelected( bool value )
	{
		_selected = value;
		_selectedObject.SetActive( _selected );
	}
}
