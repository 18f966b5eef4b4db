/*
 * Frames a 16:9 area by showing two of four child bars, found by name on Start, and sizing each to
 * half the surplus on the overflowing axis. Both bars tween in from just outside their laid-out
 * positions. moveInComplete fires when the second tween ends, or immediately if the screen is
 * already 16:9.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class AspectRatioOverlay : WBMonoBehaviour
{
	/// <summary>
	/// Tween duration in seconds, shared by both bars so they finish together.
	/// </summary>
	private const float _TWEEN_IN_DELAY = 0.75f;

	private GameObject _top;
	private GameObject _bottom;
	private GameObject _left;
	private GameObject _right;

	public event Action moveInComplete;

	//=========================
	// Unity Methods
	//=========================

	private void Start()
	{
		// UpdateRatio uses these fields, so calling it before Start has run finds them unset.
		_top = WBTools.FindChildByName(gameObject, "Top");
		_bottom = WBTools.FindChildByName(gameObject, "Bottom");
		_left = WBTools.FindChildByName(gameObject, "Left");
		_right = WBTools.FindChildByName(gameObject, "Right");

		UpdateRatio();
	}

	//=========================
	// Methods
	//=========================

	public void UpdateRatio( int width, int height )
	{
		float realAspect = (float)width / height;
		float requiredAspect = 16f / 9f;

		// An exact match hides all bars and raises moveInComplete synchronously, with no tween.
		if( realAspect == requiredAspect )
		{
			_top.SetActive( false );
			_bottom.SetActive( false );
			_left.SetActive( false );
			_right.SetActive( false );

			_OnmoveInComplete();
		}
		// Too wide
		else if( realAspect > requiredAspect )
		{
			_top.SetActive( false );
			_bottom.SetActive( false );
			_left.SetActive( true );
			_right.SetActive( true );

			// Half the width beyond a 16:9 area, rounded up: 2560x1080 gives ceil((2560 - 1920) /
			// 2) = 320.
			float neededWidth = Mathf.Ceil( ((width - (height * requiredAspect)) / 2f) );

			RectTransform leftTransform = _left.GetComponent<RectTransform>();
			Vector2 sizeDelta = leftTransform.sizeDelta;
			sizeDelta.x = neededWidth;
			leftTransform.sizeDelta = sizeDelta;

			Vector2 targetLeftPos = leftTransform.anchoredPosition;
			// Start the bar one bar-width outward; the tween slides it back to its laid-out
			// position.
			leftTransform.anchoredPosition += new Vector2( -neededWidth, 0f );
			leftTransform.DOAnchorPos( targetLeftPos, _TWEEN_IN_DELAY );

			RectTransform rightTransform = _right.GetComponent<RectTransform>();
			sizeDelta = rightTransform.sizeDelta;
			sizeDelta.x = neededWidth;
			rightTransform.sizeDelta = sizeDelta;

			Vector2 targetRightPos = rightTransform.anchoredPosition;
			rightTransform.anchoredPosition += new Vector2( neededWidth, 0f );
			// Only this tween signals completion; both tweens have the same duration.
			rightTransform.DOAnchorPos( targetRightPos, _TWEEN_IN_DELAY ).OnComplete( _HandleInComplete );
		}
		// Too tall
		else
		{
			_left.SetActive( false );
			_right.SetActive( false );
			_top.SetActive( true );
			_bottom.SetActive( true );

			// Half the height beyond a 16:9 area: 1024x768 gives ceil((768 - 576) / 2) = 96.
			float neededHeight = Mathf.Ceil( ((height - (width / requiredAspect)) / 2f) );

			RectTransform topTransform = _top.GetComponent<RectTransform>();
			Vector2 sizeDelta = topTransform.sizeDelta;
			sizeDelta.y = neededHeight;
			topTransform.sizeDelta = sizeDelta;

			Vector2 targetTopPos = topTransform.anchoredPosition;
			// Top starts above and bottom below, each offset by its own height.
			topTransform.anchoredPosition += new Vector2( 0f, neededHeight );
			topTransform.DOAnchorPos( targetTopPos, _TWEEN_IN_DELAY );

			RectTransform bottomTransform = _bottom.GetComponent<RectTransform>();
			sizeDelta = bottomTransform.sizeDelta;
			sizeDelta.y = neededHeight;
			bottomTransform.sizeDelta = sizeDelta;

			Vector2 targetBottomPos = bottomTransform.anchoredPosition;
			bottomTransform.anchoredPosition += new Vector2( 0f, -neededHeight );
			bottomTransform.DOAnchorPos( targetBottomPos, _TWEEN_IN_DELAY ).OnComplete( _HandleInComplete );
		}
	}

	public void UpdateRatio()
	{
		UpdateRatio( Screen.width, Screen.height );
	}

	//=========================
	// Events
	//=========================

	private void _OnmoveInComplete()
	{
		// With no subscribers the event is simply skipped.
		if( moveInComplete != null )
		{
			moveInComplete();
		}
	}

	//=========================
	// Callbacks
	//=========================

	private void _HandleInComplete()
	{
		_OnmoveInComplete();
	}
}
