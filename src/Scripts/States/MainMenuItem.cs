/*
 * Wraps one menu entry's scene object. A MouseEventHandler added to it forwards clicks and hovers
 * as events carrying this item, and Select and Deselect switch between the selected and deselected
 * children. Both assume all four child paths exist under the skin.
 */
using System;
using UnityEngine;

public class MainMenuItem {
	public event Action<MainMenuItem> click;
	public event Action<MainMenuItem> mouseEnter;

	private GameObject _topBar;
	private GameObject _selected;
	private GameObject _selectedText;
	private GameObject _deselectedText;
	private MouseEventHandler _mouseEventHandler;

	public MainMenuItem( GameObject skin ) {
		// A new handler component is added for each item; Cleanup only detaches the listeners and
		// leaves the component on the object.
		_mouseEventHandler = skin.AddComponent<MouseEventHandler>();
		_mouseEventHandler.click += _OnClick;
		_mouseEventHandler.mouseEnter += _OnMouseEnter;

		_topBar = WBTools.FindChildByName( skin, "Selected/TopBar" );
		_selected = WBTools.FindChildByName( skin, "Selected" );
		_selectedText = WBTools.FindChildByName( skin, "Selected/SelectedText" );
		_deselectedText = WBTools.FindChildByName( skin, "Deselected/DeselectedText" );
	}

	public void Cleanup() {
		if ( _mouseEventHandler != null ) {
			_mouseEventHandler.click -= _OnClick;
			_mouseEventHandler.mouseEnter -= _OnMouseEnter;
		}
	}

	public void Select() {
		_selectedText.SetActive( true );
		_deselectedText.SetActive( false );
		_selected.SetActive( true );
		// The top bar is tinted white when selected and fully transparent (Color.clear) when
		// deselected, rather than being deactivated.
		CanvasRenderer topBarCanvasRenderer = _topBar.GetComponent<CanvasRenderer>();
		topBarCanvasRenderer.SetColor( Color.white );
	}

	public void Deselect() {
		_selectedText.SetActive( false );
		_deselectedText.SetActive( true );
		_selected.SetActive( false );
		CanvasRenderer topBarCanvasRenderer = _topBar.GetComponent<CanvasRenderer>();
		topBarCanvasRenderer.SetColor( Color.clear );
	}

	private void _OnClick() {
		if ( click != null ) {
			click( this );
		}
	}

	private void _OnMouseEnter() {
		if ( mouseEnter != null ) {
			mouseEnter( this );
		}
	}
}
