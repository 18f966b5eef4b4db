/*
 * Turns Unity UI pointer-enter, click and scroll callbacks on its GameObject into plain C# events,
 * and drops them while the Steam overlay is open. Awake registers a Steam overlay callback only
 * when Steam is initialized. That callback sets the flag each pointer handler checks first, and
 * OnDestroy unregisters it. Without Steam the flag stays false, so events always pass through.
 */
using System;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseEventHandler : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IScrollHandler
{
	private Callback<GameOverlayActivated_t> _gameOverlayActivated;
	private bool _overlayActive;


	public event Action click;
	public event Action<PointerEventData> scroll;
	public event Action mouseEnter;


	private void Awake()
	{
		if( SteamManager.Initialized )
		{
			_gameOverlayActivated = Callback<GameOverlayActivated_t>.Create( _HandleGameOverlayActivated );
		}
	}

	private void OnDestroy()
	{
		if( _gameOverlayActivated != null )
		{
			_gameOverlayActivated.Unregister();
		}
	}

	public void OnPointerEnter( PointerEventData eventData )
	{
		if( _overlayActive == true )
		{
			return;
		}

		// Enter fires only when the pointer moved during the event, so a cursor resting still over
		// the element raises nothing.
		if( eventData.delta.magnitude != 0f && mouseEnter != null )
		{
			mouseEnter();
		}
	}

	public void OnPointerClick( PointerEventData eventData )
	{
		if( _overlayActive == true )
		{
			return;
		}

		if( click != null )
		{
			click();
		}
	}

	public void OnScroll( PointerEventData eventData )
	{
		if( _overlayActive == true )
		{
			return;
		}

		if( scroll != null )
		{
			scroll( eventData );
		}
	}

	private void _HandleGameOverlayActivated( GameOverlayActivated_t param )
	{
		// Steam reports the overlay state as a number, and any non-zero value counts as open.
		_overlayActive = param.m_bActive == 0 ? false : true;
	}
}
