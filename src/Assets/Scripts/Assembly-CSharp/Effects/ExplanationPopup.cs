using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Explains the game mode about to be played (title, text, image; difficulty and its magic if the mode has one).
/// Any of the players closes it with continue or a click.
/// </summary>
public class ExplanationPopup : BasePopup
{
	private string _explanationId;
	private List<AbstractGameController> _gameControllers;
	private GameObject _continue;
	private MouseEventHandler _mouseEventHandler;
	private bool _closing;

	public ExplanationPopup (string explanationId, List<AbstractGameController> gameControllers) : base ("EXPLANATION_POPUP")
	{
		_showCursor = false;
		_explanationId = explanationId;
		_gameControllers = gameControllers;

		ExplanationStruct explanation = Singleton<ExplanationManager>.instance.GetExplanation (_explanationId);

		TextMeshProUGUI title = WBTools.FindChildByName (_container, "Title").GetComponent<TextMeshProUGUI> ();
		TextMeshProUGUI subtitle = WBTools.FindChildByName (_container, "Subtitle").GetComponent<TextMeshProUGUI> ();
		GameObject difficultyObject = WBTools.FindChildByName (_container, "Difficulty");

		if (explanation == null) {
			Debug.LogWarning ("ExplanationPopup: no explanation registered as " + _explanationId);
			title.text = _explanationId;
			subtitle.text = string.Empty;
			difficultyObject.SetActive (false);
		} else {
			title.text = LanguageManager.Gets (explanation.title);
			subtitle.text = LanguageManager.Gets (explanation.subtitle);

			if (!string.IsNullOrEmpty (explanation.image)) {
				Singleton<ResourceManager>.instance.InstantiateByName (explanation.image, Vector3.zero, WBTools.FindChildByName (_container, "ModeImageContainer"));
			}

			if (explanation.showDifficulty) {
				if (!string.IsNullOrEmpty (explanation.difficulty)) {
					Singleton<ResourceManager>.instance.InstantiateByName ("EXPLANATION_DIFFICULTY_IMAGE_" + explanation.difficulty, Vector3.zero, WBTools.FindChildByName (difficultyObject, "IconContainer"));
				}

				TextMeshProUGUI difficultySubtitle = WBTools.FindChildByName (difficultyObject, "DifficultySubtitle").GetComponent<TextMeshProUGUI> ();
				difficultySubtitle.text = string.IsNullOrEmpty (explanation.difficultySubtitle) ? string.Empty : LanguageManager.Gets (explanation.difficultySubtitle);

				if (explanation.whiteMagic != null) {
					Singleton<ResourceManager>.instance.InstantiateByName (explanation.whiteMagic, Vector3.zero, WBTools.FindChildByName (difficultyObject, "LightSpells"));
				}

				if (explanation.darkMagic != null) {
					Singleton<ResourceManager>.instance.InstantiateByName (explanation.darkMagic, Vector3.zero, WBTools.FindChildByName (difficultyObject, "DarkSpells"));
				}
			} else {
				difficultyObject.SetActive (false);
			}
		}

		_continue = WBTools.FindChildByName (_container, "Continue");
		_continue.SetActive (false);
	}

	public override void Cleanup ()
	{
		if (_inputLayer != null) {
			_inputLayer.action -= _HandleInput;
		}

		if (_mouseEventHandler != null) {
			_mouseEventHandler.click -= _HandlePopupClicked;
		}

		base.Cleanup ();
	}

	protected override void _HandleInComplete ()
	{
		_continue.SetActive (true);
		_inputLayer.action += _HandleInput;
		_mouseEventHandler = skin.AddComponent<MouseEventHandler> ();
		_mouseEventHandler.click += _HandlePopupClicked;
	}

	private void _HandleInput (string id, float value)
	{
		if (value <= 0f) {
			return;
		}

		foreach (AbstractGameController controller in _gameControllers) {
			if (id == "CONTINUE" + controller.id) {
				_Continue ();
				return;
			}
		}
	}

	private void _HandlePopupClicked ()
	{
		_Continue ();
	}

	private void _Continue ()
	{
		if (_closing) {
			return;
		}

		_closing = true;
		_inputLayer.action -= _HandleInput;
		_mouseEventHandler.click -= _HandlePopupClicked;

		new AudioEffect ("SFX_MENU_CONFIRM").Start ();
		Close ();
	}
}
