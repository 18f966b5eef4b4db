/*
 * Instantiates a popup prefab under the "Popup UI" object and animates it in and out with DOTween.
 * Open records cursor visibility, creates an input layer and runs _Open, which fades the
 * CanvasGroup in and then, when the move tween is on, slides the container up from y -1080 to 0
 * before the _HandleInComplete hook. Close restores the cursor and runs _Close, which plays the
 * same steps in reverse and ends in _HandleOutComplete. Subclasses override the protected hooks
 * and share _tweener, so starting any phase kills the tween still running.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class BasePopup : ICleanup
{
	public event Action<BasePopup> close;

	private const float _FADE_TIME = 0.2f;
	private const float _MOVE_TIME = 0.33f;

	public GameObject skin
	{
		get;
		private set;
	}

	protected InputActionLayer _inputLayer;
	protected GameObject _container;
    protected Tweener _tweener;
    protected CanvasGroup _canvasGroup;
	private RectTransform _popupPosition;
	private bool _autoCleanup;
	private bool _useMoveInTween;
	private bool _cursorWasVisible;

	protected bool _showCursor = true;

	public BasePopup(string resourceName, bool useMoveInTween = true, bool autoCleanup = false)
	{
		skin = Singleton<ResourceManager>.instance.InstantiateByName(resourceName, Vector3.zero, GameObject.Find("Popup UI"));
		// Falls back to the skin root when the prefab has no "Container" child, so _container is
		// always the object that slides.
		_container = WBTools.FindChildByName(skin, "Container");
		if (_container == null)
		{
			_container = skin;
		}
		_canvasGroup = skin.GetComponent<CanvasGroup>();

		_useMoveInTween = useMoveInTween;
		_autoCleanup = autoCleanup;
	}

    public virtual void Cleanup()
    {
        if (skin != null)
        {
            GameObject.Destroy(skin);
        }

		if (_inputLayer != null && Singleton<InputActionManager>.exists)
		{
			Singleton<InputActionManager>.instance.ClearInputLayer(_inputLayer);
		}


        _CleanupTweener();
	}

    protected void _CleanupTweener()
    {
        if (_tweener != null && _tweener.IsActive())
        {
            _tweener.Kill();
        }
        _tweener = null;
    }

	public void Open()
	{
		_cursorWasVisible = Cursor.visible;
		if (_showCursor)
		{
			Cursor.visible = true;
		}
		_CreateInputLayer();
		_Open();
	}

	public void Close()
	{
		Cursor.visible = _cursorWasVisible;
		_Close();
	}

	virtual protected void _HandleOutComplete()
	{
		// Cleanup runs before the close event, so listeners receive a popup whose skin has already
		// been queued for destruction.
		if (_autoCleanup)
		{
			Cleanup();
		}
		_OnClose();
	}

	virtual protected void _HandleInComplete()
	{
	}

	private void _HandleFadeInComplete()
	{
		if (_useMoveInTween)
		{
			// SetUpdate(true) makes the tween ignore Time.timeScale, so popups still animate while
			// the game is paused.
			_tweener = _popupPosition.DOAnchorPos(Vector2.zero, _MOVE_TIME).OnComplete(_HandleInComplete).SetEase(Ease.OutBack).SetUpdate(true);
		}
		else
		{
			_HandleInComplete();
		}
	}

	private void _HandleMoveComplete()
	{
        _tweener = _canvasGroup.DOFade(0f, _FADE_TIME).SetUpdate(true).OnComplete(_HandleOutComplete);
	}

	protected virtual void _CreateInputLayer()
	{
		_inputLayer = Singleton<InputActionManager>.instance.GetNewInputLayer(1);
	}

    protected virtual void _Open()
    {
        _CleanupTweener();

		if (_useMoveInTween)
		{
			_canvasGroup.alpha = 0f;
			_popupPosition = _container.GetComponent<RectTransform>();
			_popupPosition.anchoredPosition = new Vector2(0f, -1080f);
		}
		_tweener = _canvasGroup.DOFade(1f, _FADE_TIME).OnComplete(_HandleFadeInComplete).SetUpdate(true);
	}

    protected virtual void _Close()
    {
        _CleanupTweener();

		if (_useMoveInTween)
		{
			// Uses _popupPosition, which is assigned in _Open, so Open must run before Close when
			// the move tween is on.
			_tweener = _popupPosition.DOAnchorPos(new Vector2(0f, -1080f), _MOVE_TIME).OnComplete(_HandleMoveComplete).SetEase(Ease.InBack).SetUpdate(true);
		}
        else
        {
            _HandleMoveComplete();
        }
	}

	protected void _OnClose()
	{
		if (close != null)
		{
			close(this);
		}
	}
}
