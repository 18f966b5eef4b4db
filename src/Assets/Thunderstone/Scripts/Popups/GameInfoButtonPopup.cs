using DG.Tweening;
using TMPro;

/// <summary>
/// A hint at the start of an online match that holding the game info button shows the players of the match.
/// It takes no input (the game goes on under it) and closes itself after a few seconds.
/// </summary>
public class GameInfoButtonPopup : BasePopup
{
	private const float _VISIBLE_TIME = 5f;

	private Tweener _visibleTween;

	public GameInfoButtonPopup() : base("GAME_INFO_BUTTON_POPUP", false, false)
	{
		_showCursor = false;
		WBTools.FindChildByName(_container, "Label").GetComponent<TextMeshProUGUI>().text = LanguageManager.Gets("GAME_INFO_BUTTON_POPUP");
	}

	public override void Cleanup()
	{
		_CleanupVisibleTween();

		base.Cleanup();
	}

	protected override void _CreateInputLayer()
	{
		// a hint only: the players' input stays with the game
	}

	protected override void _HandleInComplete()
	{
		_CleanupVisibleTween();
		_visibleTween = DOTween.To(x => { }, 0f, 1f, _VISIBLE_TIME).SetUpdate(true).OnComplete(Close);
	}

	protected override void _Close()
	{
		_CleanupVisibleTween();

		base._Close();
	}

	private void _CleanupVisibleTween()
	{
		if (_visibleTween != null && _visibleTween.IsActive())
		{
			_visibleTween.Kill();
		}
		_visibleTween = null;
	}
}
