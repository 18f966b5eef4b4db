/*
 * Scrolling credits popup that only fades, with no slide. _Open reads the CREDITS_CONTENT JSON, an
 * array of groups with "titles", "names" and an optional "nameFirst" flag, and stacks one hidden
 * text object per string downward from y 0. It then adds a closing element and sets the scroll
 * distance. When the fade-in ends, _HandleInComplete hooks up input and starts a 60 second linear
 * tween moving Content upward, and each tween update shows only the entries in view. Holding DOWN
 * or UP changes the tween speed, and any button, a click or the end of the roll closes the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using TMPro;

public class CreditsPopup : BasePopup
{
    private const float _SPEEDY_SCROLL_SPEED = 10f;

    private const int _TITLE_NAME_SPACING = 10;
    private const int _ITEM_SPACING = 50;

	private const int _SCROLL_MARGIN = 100;

    private Tweener _creditRollTweener;
    private float _scrollAmount;
    private List<RectTransform> _rects;
    private RectTransform _contentRect;
	private MouseEventHandler _mouseEventHandler;

	public CreditsPopup() : base("CREDITS_POPUP", false)
    {

    }

    public override void Cleanup()
    {
		if (_inputLayer != null)
		{
			_inputLayer.action -= _HandleAction;
		}

		if (_mouseEventHandler != null)
		{
			_mouseEventHandler.click -= _HandleClicked;
		}

        if (_creditRollTweener != null && _creditRollTweener.IsActive())
        {
            _creditRollTweener.Kill();
        }
        _creditRollTweener = null;

        base.Cleanup();
    }

    protected override void _Open()
    {
		_mouseEventHandler = _container.AddComponent<MouseEventHandler>();
		_mouseEventHandler.click += _HandleClicked;

        _CleanupTweener();

        _rects = new List<RectTransform>();

        TextAsset textAsset = (TextAsset)Singleton<ResourceManager>.instance.GetRawByName("CREDITS_CONTENT");

        ArrayList jsonObject = (ArrayList)MiniJSON.jsonDecode(textAsset.text);
       
        GameObject content = WBTools.FindChildByName(skin, "Content/Bottom");
        RectTransform rectTransform = null;
		LanguageManager languageManager = Singleton<LanguageManager>.instance;

        float yPos = 0;

        foreach (Hashtable hashTable in jsonObject)
        {
            ArrayList titles = hashTable["titles"] as ArrayList;
            ArrayList names = hashTable["names"] as ArrayList;
            
            // nameFirst swaps the order, so names are laid out above titles for that group.
            ArrayList firstList = titles;
            ArrayList secondList = names;
            if (hashTable.ContainsKey("nameFirst") && Convert.ToBoolean(hashTable["nameFirst"]))
            {
                firstList = names;
                secondList = titles;
            }

			foreach (string title in firstList)
            {
                GameObject titleGO = Singleton<ResourceManager>.instance.InstantiateByName("CREDITS_POPUP_TITLE", Vector3.zero, content);
				// Strings that are LanguageManager ids are localized; anything else is shown as
				// written.
				titleGO.GetComponent<TextMeshProUGUI>().text = languageManager.HasId(title) ? languageManager.GetById(title) : title;
                titleGO.SetActive(false);
                rectTransform = titleGO.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(0f, -yPos);
                _rects.Add(rectTransform);
                yPos += rectTransform.sizeDelta.y;

                yPos += _TITLE_NAME_SPACING;
            }
			
            foreach (string name in secondList)
            {
                GameObject nameGO = Singleton<ResourceManager>.instance.InstantiateByName("CREDITS_POPUP_NAME", Vector3.zero, content);
				nameGO.GetComponent<TextMeshProUGUI>().text = languageManager.HasId(name) ? languageManager.GetById(name) : name;
                nameGO.SetActive(false);
                rectTransform = nameGO.GetComponent<RectTransform>();
                rectTransform.anchoredPosition = new Vector2(0f, -yPos);
                _rects.Add(rectTransform);
                yPos += rectTransform.sizeDelta.y;
            }

            // For example, a group with one 40-high title and two 30-high names puts the title at
            // 0 and the names at -50 and -80, and after _ITEM_SPACING the next group starts at
            // 160.
            yPos += _ITEM_SPACING;
        }

        // This element is not added to _rects, so the visibility update never hides it.
        GameObject dranoTroGO = Singleton<ResourceManager>.instance.InstantiateByName("CREDITS_POPUP_DRANOTRO", Vector3.zero, content);
        rectTransform = dranoTroGO.GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(0f, -yPos);
        yPos += rectTransform.sizeDelta.y;

        yPos += _ITEM_SPACING;

        // Adding 1080 to the laid-out height scrolls the last entry a further 1080 units, the same
        // span used as the visible window in _HandleCreditsUpdate.
        _scrollAmount = yPos + 1080f;

        base._Open();
    }

    private void _RollCredits()
    {
        GameObject content = WBTools.FindChildByName(_container, "Content");
        _contentRect = content.GetComponent<RectTransform>();
        Vector2 scrollTo = _contentRect.anchoredPosition + new Vector2(0f, _scrollAmount);
        // The roll starts after a 0.5 second delay. UpdateType.Fixed with independent update runs
        // it in fixed steps regardless of Time.timeScale, and completion calls Close.
        _creditRollTweener = _contentRect.DOAnchorPos(scrollTo, 60f).SetDelay(0.5f).SetEase(Ease.Linear).OnComplete(Close).SetUpdate(UpdateType.Fixed, true).OnUpdate(_HandleCreditsUpdate);
    }

    private void _HandleCreditsUpdate()
    {
        float currentPos = _contentRect.anchoredPosition.y;
        foreach(RectTransform rect in _rects)
        {
            float yPos = -rect.anchoredPosition.y;
            // An entry is active while its downward offset is between currentPos - 1180 and
            // currentPos; at currentPos 1500, offsets 320 to 1500 are shown.
            rect.gameObject.SetActive(yPos >= (currentPos-1080f) - 100 && yPos <= (currentPos));
        }
    }

    protected override void _HandleInComplete()
    {
		_inputLayer.action += _HandleAction;
		_RollCredits();
    }

	private void _HandleAction(string id, float val)
	{
        if (id == "DOWN")
        {
            // Releasing (val 0) restores normal speed. Holding DOWN plays the roll ten times
            // faster, and holding UP sets a negative time scale of the same size.
            _creditRollTweener.timeScale = val > 0f ? _SPEEDY_SCROLL_SPEED : 1f;
        }
        else if (id == "UP")
        {
            _creditRollTweener.timeScale = val > 0f ? -_SPEEDY_SCROLL_SPEED : 1f;
        }
        else if (id == "ANY_BUTTON" && val > 0f)
        {
            Close();
        }
	}

	private void _HandleClicked()
	{
		_mouseEventHandler.click -= _HandleClicked;
		
		Close();
	}
}
