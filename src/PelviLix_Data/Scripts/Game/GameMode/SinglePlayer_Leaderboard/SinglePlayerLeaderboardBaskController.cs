using System;
using UnityEngine;

/// <summary>
/// The end of an endless survival game: the crowned tower stays in view with the score on the HUD; the wizard
/// cheers when the score beats the highscore, and is done otherwise.
/// </summary>
public class SinglePlayerLeaderboardBaskController : GameBaskController, IGameModelInjectable
{
	private const float _BASK_TIME = 2f;
	private DataModelInt _brickCountModel;
	private DataModelInt _highscoreModel;
	public SinglePlayerLeaderboardBaskController(bool hideHudOnFinish = true) : base(hideHudOnFinish)
	{
	}
	public void SetGameModel(GameModel gameModel)
	{
		this._brickCountModel = gameModel.GetDataModel<DataModelInt>("BRICK_COUNT");
		this._highscoreModel = gameModel.GetDataModel<DataModelInt>("HIGHSCORE");
	}
	protected override void _DoBaskEffect()
	{
		this._ShowWinnerBackground();
		if (this._IsNewHighscore())
		{
			this._effectRunner.AddEffect(new LocalAudioEffect("STINGER_WIN"));
			this._effectRunner.AddEffect(new DelayEffect(0.5f));
			this._effectRunner.AddEffect(new WizardCastOtherAnimationEffect(true));
			this._effectRunner.AddEffect(new WizardSpeechEffect("CAST_OTHER"));
			this._effectRunner.AddEffect(new DelayEffect(_BASK_TIME));
			this._effectRunner.AddEffect(new WizardCastOtherAnimationEffect(false));
		}
		else
		{
			this._effectRunner.AddEffect(new DelayEffect(_BASK_TIME));
		}
		this._effectRunner.AddEffect(new DelegateEffect(new DelegateEffect.EffectDelegate(this._OnBaskFinished)));
	}
	private bool _IsNewHighscore()
	{
		return this._brickCountModel != null && this._highscoreModel != null && this._brickCountModel.value > this._highscoreModel.value;
	}
}
