/*
 * End-of-game menu that slides up from below with up to four options, Next, Retry, Mode select and
 * Quit, in that order, each switched on by a constructor flag. Picking one raises the matching
 * public event once. The popup never closes itself, and Cleanup stops the slide-in and releases
 * the list and the effect runner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EndGamePopup : BasePopup
{
    private const int _ITEM_SPACING = 60;
    private const int _ITEM_MARGIN = 70;

    private const string NEXT = "NEXT";
    private const string RETRY = "RETRY";
    private const string QUIT = "QUIT";
    private const string MODE_SELECT = "MODE_SELECT";

    /// <summary>
    /// Label keys are public fields read in _Open, so a caller can replace them after construction
    /// and before the popup opens.
    /// </summary>
    public string nextLabel;
    public string retryLabel;
    public string quitLabel;
    public string modeSelectLabel;

    public event Action retry; 
    public event Action next; 
    public event Action quit;
    public event Action modeSelect;

    private ListSelectComponent _listSelect;
    private EffectRunner _effectRunner;
    private bool _allowNext;
    private bool _allowRetry;
    private bool _allowQuit;
    private bool _allowModeSelect;

	private GameObject _content;
	private Tweener _moveInTween;
	private string[] _controllerIds;

    public EndGamePopup(string[] controllerIds = null, bool allowNext = true, bool allowRetry = true, bool allowQuit = true, bool allowModeSelect = false) : base("END_GAME_POPUP", true, false)
    {
        _effectRunner = new EffectRunner();
        _allowNext = allowNext;
        _allowRetry = allowRetry;
        _allowQuit = allowQuit;
        _allowModeSelect = allowModeSelect;

        nextLabel = "END_GAME_POPUP_NEXT";
        retryLabel = "END_GAME_POPUP_RETRY";
        quitLabel = "END_GAME_POPUP_QUIT_SINGLE_PLAYER";
        modeSelectLabel = "END_GAME_POPUP_MODE_SELECT";

        _controllerIds = controllerIds;
    }

    public override void Cleanup()
    {
		if (_moveInTween != null && _moveInTween.IsActive())
		{
			_moveInTween.Kill();
		}
		// Fields are set to null so that a repeated Cleanup skips work that is already done.
		_moveInTween = null;
        if (_listSelect != null)
        {
            _listSelect.Cleanup();
            _listSelect.select -= _HandleMenuItemSelected;
            _listSelect = null;
        }

        if (_effectRunner != null)
        {
            _effectRunner.Cleanup();
            _effectRunner = null;
        }

        base.Cleanup();
    }

    protected override void _Open()
    {
    	List<SelectModel> modelsList = new List<SelectModel>();
        int num = 0;
        if (_allowNext)
        {
            num++;
            modelsList.Add(new MenuItemSelectModel(NEXT, nextLabel, null));
        }

        if (_allowRetry)
        {
            num++;
            modelsList.Add(new MenuItemSelectModel(RETRY, retryLabel, null));
        }

        if (_allowModeSelect)
        {
            num++;
            modelsList.Add(new MenuItemSelectModel(MODE_SELECT, modeSelectLabel, null));
        }

        if (_allowQuit)
        {
            num++;
            modelsList.Add(new MenuItemSelectModel(QUIT, quitLabel, null));
        }

        // Height grows with the enabled items: the defaults (Next, Retry, Quit) give 3 * 60 + 70 =
        // 250.
        int itemHeight = num * _ITEM_SPACING + _ITEM_MARGIN;
        _content = WBTools.FindChildByName(_container, "Content");
        RectTransform view = _content.GetComponent<RectTransform>();

        var sizeDelta = view.sizeDelta;
        sizeDelta.y = itemHeight;
        view.sizeDelta = sizeDelta;

        _listSelect = new ListSelectComponent(modelsList, WBTools.FindChildByName(_content, "MenuContainer"), new Vector3(0f, 0f), typeof(WinGameMenuItemRenderer), setSelected: true, 13, _ITEM_SPACING, 260, _controllerIds);
        _listSelect.select += _HandleMenuItemSelected;

		var originalPosition = view.anchoredPosition;
		// The content starts below its resting place by its own height plus
		// GamePositionHelper.INVISIBLE_HEIGHT_BORDER and eases back up in 0.25 s.
		view.anchoredPosition = originalPosition + new Vector2(0f, -itemHeight - GamePositionHelper.INVISIBLE_HEIGHT_BORDER);
		_moveInTween = view.DOAnchorPos(originalPosition, 0.25f).SetEase(Ease.OutQuad);
    }

    private void _OnRetry()
    {
        // An event with no subscribers is null, and invoking it would throw, hence the check.
        if (retry != null)
        {
			retry();
        }
    }

    private void _OnNext()
    {
        if (next != null)
        {
			next();
        }
    }

    private void _OnQuit()
    {
        if (quit != null)
        {
			quit();
        }
    }

	private void _OnModeSelect()
	{
		if (modeSelect != null)
		{
			modeSelect();
		}
	}

    private void _HandleMenuItemSelected(SelectModel selectModel, string controllerId)
    {
        // Unsubscribing first makes the choice one-shot: later selections reach no handler even
        // though the popup stays open.
        _listSelect.select -= _HandleMenuItemSelected; // Unsubscribe immediately
    	// The ids are distinct, so exactly one branch runs for a known id and none runs for an
    	// unknown one.
    	if (selectModel.id == RETRY)
    	{
    		_OnRetry();
    	}

        if (selectModel.id == NEXT)
        {
            _OnNext();
        }

    	if (selectModel.id == QUIT)
    	{
    		_OnQuit();
    	}

        if (selectModel.id == MODE_SELECT)
        {
            _OnModeSelect();
        }
    }
}
