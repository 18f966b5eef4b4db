/*
 * Builds control-reference panels from input view profiles and presents them in a popup.
 * ControlsExplanationComponent instantiates one panel and fills its move, rotate, nudge, light and
 * dark rows with button images from a profile. ControlsExplanationPopup resolves one profile per
 * distinct device among the given controllers and slides in one panel per profile. Only when the
 * last panel arrives does it show Continue and accept a continue press or a click, and closing
 * slides the panels back out before _OnClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ControlsExplanationComponent : ICleanup
{
	public GameObject skin;

	/// <summary>
	/// The panel width is set to the width argument, 350 by default, while the prefab's height is
	/// kept.
	/// </summary>
	public ControlsExplanationComponent(GameObject container, InputViewProfile profile, int width = 350)
	{
		skin = Singleton<ResourceManager>.instance.InstantiateByName("CONTROLS_EXPLANATION_POPUP_CONTENT", Vector3.zero, container);

		RectTransform rectTransform = skin.GetComponent<RectTransform>();
		var sizeDelta = rectTransform.sizeDelta;
		sizeDelta.x = width;
		rectTransform.sizeDelta = sizeDelta;

		GameObject buttonsContainer = null;

		//Movement
		buttonsContainer = WBTools.FindChildByName(skin, "Move/Buttons");
		_CreateButtonViews(buttonsContainer, profile.moveResources);

		//Rotate
		buttonsContainer = WBTools.FindChildByName(skin, "Rotate/Buttons");
		_CreateButtonViews(buttonsContainer, profile.rotateResources);

		//Nudge
		buttonsContainer = WBTools.FindChildByName(skin, "Nudge/Buttons");
		_CreateButtonViews(buttonsContainer, profile.nudgeResources);

		//Light
		buttonsContainer = WBTools.FindChildByName(skin, "Light/Buttons");
		_CreateButtonViews(buttonsContainer, profile.lightMagicResources);

		//Dark
		buttonsContainer = WBTools.FindChildByName(skin, "Dark/Buttons");
		_CreateButtonViews(buttonsContainer, profile.darkMagicResources);
	}

	public void Cleanup()
	{
		if (skin != null)
		{
			UnityEngine.Object.Destroy(skin);
		}
	}

	/// <summary>
	/// Instantiates each distinct resource name once, in first-seen order, so a list such as A, B,
	/// A shows only A and B.
	/// </summary>
	private void _CreateButtonViews(GameObject container, string[] resources)
	{
		List<string> addedResources = new List<string>();
		foreach (string resource in resources)
		{
			if (!addedResources.Contains(resource))
			{
				Singleton<ResourceManager>.instance.InstantiateByName(resource, Vector3.zero, container);
				addedResources.Add(resource);
			}
		}
	}
}

public class ControlsExplanationPopup : BasePopup
{
	private const int _ITEM_SPACING = 400;
	private const float _ITEM_MOVE_DELAY = 0.1f;
	private const float _ITEM_MOVE_TIME = 0.3f;

	private GameObject _continue;
	private List<AbstractGameController> _gameControllers;
	private MouseEventHandler _mouseEventHandler;
	private List<Tweener> _tweens;
	private List<ControlsExplanationComponent> _explanations;


	public ControlsExplanationPopup(List<AbstractGameController> gameControllers) : base("CONTROLS_EXPLANATION_POPUP")
	{
		_showCursor = false;
		_gameControllers = gameControllers;
	}

	public override void Cleanup()
	{
		if (_inputLayer != null)
		{
			_inputLayer.action -= _HandleInput;
		}

		if (_mouseEventHandler != null)
		{
			_mouseEventHandler.click -= _HandlePopupClicked;
		}

		// Running tweens are killed so their completion callbacks never fire on a cleaned-up
		// popup.
		if (_tweens != null)
		{
			foreach (Tweener tween in _tweens)
			{
                if (tween != null && tween.IsActive())
                {
                    tween.Kill();
                }
			}
		}

		_CleanupTweener();
		base.Cleanup();
	}

	protected override void _Open()
	{
		List<string> deviceNames = new List<string>();
		foreach (AbstractGameController controller in _gameControllers)
		{
			// The keyboard controller maps straight to the profile name Keyboard without a device
			// lookup; other controllers with no connected device are skipped.
			if (controller.id == "KEYBOARD")
			{
				deviceNames.Add("Keyboard");
				continue;
			}
			InControl.InputDevice device = MonoBehaviourSingleton<ControllerManager>.instance.GetDeviceForControllerId(controller.id);
			if (device != null)
			{
				deviceNames.Add(device.Name);
			}
		}

		List<InputViewProfile> profiles = new List<InputViewProfile>();
		foreach (string name in deviceNames)
		{
			InputViewProfile profile = Singleton<InputViewManager>.instance.GetInputViewProfile(name, true);
			if (profile != null)
			{
				// Controllers that resolve to the same profile share one panel instead of showing
				// duplicates.
				if (!profiles.Contains(profile))
				{
					profiles.Add(profile);
				}
			}
		}


		_tweens = new List<Tweener>();
		_explanations = new List<ControlsExplanationComponent>();
		for (int p = 0; p < profiles.Count; p++)
		{
			InputViewProfile profile = profiles[p];
			ControlsExplanationComponent explanation = new ControlsExplanationComponent(WBTools.FindChildByName(_container, "ItemContainer"), profile);
			_explanations.Add(explanation);

            // Centres the panels 400 apart: with 3 profiles x is -400, 0 and 400; with 2 profiles
            // it is -200 and 200.
            int x = p * _ITEM_SPACING - (_ITEM_SPACING * (profiles.Count - 1)) / 2;
			Vector2 pos = new Vector2(x, 0f);
            RectTransform rectTransform = explanation.skin.GetComponent<RectTransform>();
			// Each panel starts 1080 units below its slot and tweens up over 0.3 s, delayed 0.1 s
			// more than the previous one, so the last one lands at 0.3 + 0.1 * (count - 1) s.
			rectTransform.anchoredPosition = pos + new Vector2(0f, -1080f);
			Tweener moveTween = rectTransform.DOAnchorPos(pos, _ITEM_MOVE_TIME);
			_tweens.Add(moveTween);
			moveTween.SetDelay(p * _ITEM_MOVE_DELAY);

			// Only the last and most delayed tween triggers _HandleInComplete, so the popup
			// becomes interactive once every panel is in place.
			if(p == profiles.Count - 1)
			{
				moveTween.OnComplete(_HandleInComplete);
			}
		}

		_continue = WBTools.FindChildByName(_container, "Continue");
		_continue.SetActive(false);

		// With no profiles there is no tween to wait for, so the continue step is enabled at once.
		if (profiles.Count == 0)
		{
			_HandleInComplete();
		}
	}

	protected override void _Close()
	{
		// With no panels there is nothing to animate out, so closing finishes immediately.
		if (_explanations.Count == 0)
		{
			_OnClose();
		}

		for (int e = 0; e < _explanations.Count; e++)
		{
		    ControlsExplanationComponent explanation = _explanations[e];
		    RectTransform rectTransform = explanation.skin.GetComponent<RectTransform>();
			// Panels slide 1080 units up from their current position with the same stagger, and
			// the last tween's completion finishes the close.
			Tweener moveTween = rectTransform.DOAnchorPos(rectTransform.anchoredPosition + new Vector2(0f, 1080f), _ITEM_MOVE_TIME);
			_tweens.Add(moveTween);
			moveTween.SetDelay(e * _ITEM_MOVE_DELAY);

			if(e == _explanations.Count - 1)
			{
				moveTween.OnComplete(_OnClose);
			}
		}
	}

	private void _HandleInput(string id, float value)
	{
		foreach (AbstractGameController controller in _gameControllers)
		{
			// Each controller has its own continue action, named CONTINUE followed by its id, so
			// any of the given controllers can dismiss the popup.
			if (id == "CONTINUE" + controller.id && value > 0.0f)
			{
				_inputLayer.action -= _HandleInput;
				Close();
			}
		}
	}

	/// <summary>
	/// The input and click handlers are attached only here, so presses during the slide-in are
	/// ignored.
	/// </summary>
	protected override void _HandleInComplete()
	{
		_continue.SetActive(true);
		_inputLayer.action += _HandleInput;
		_mouseEventHandler = skin.AddComponent<MouseEventHandler>();
		_mouseEventHandler.click += _HandlePopupClicked;
	}

	private void _HandlePopupClicked()
	{
		// Unsubscribing first ignores further clicks while the panels slide out.
		_mouseEventHandler.click -= _HandlePopupClicked;
		Close();
	}

}
