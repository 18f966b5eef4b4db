using System;
using UnityEngine;

/// <summary>
/// The player's play state in endless survival: plays as a local game and cheers once, when the score (the bricks
/// in the tower) passes the highscore the player came in with.
/// </summary>
public class SinglePlayerLeaderboardGamePlayController : LocalGamePlayController
{
	private DataModelInt _brickCountModel;
	private DataModelInt _highscoreModel;
	private bool _highscoreBeaten;
	public SinglePlayerLeaderboardGamePlayController() : base(true)
	{
	}
	protected override void _Init()
	{
		base._Init();
		this._brickCountModel = this._gameModel.GetDataModel<DataModelInt>("BRICK_COUNT");
		this._highscoreModel = this._gameModel.GetDataModel<DataModelInt>("HIGHSCORE");
		// nothing to beat without a highscore
		this._highscoreBeaten = this._highscoreModel == null || this._highscoreModel.value <= 0;
	}
	protected override void _Update()
	{
		base._Update();
		if (!this._highscoreBeaten && this._brickCountModel != null && this._brickCountModel.value > this._highscoreModel.value)
		{
			this._highscoreBeaten = true;
			this._OnHighscoreBeaten();
		}
	}
	private void _OnHighscoreBeaten()
	{
		if (this._wizard != null)
		{
			this._wizard.animationController.Cheer();
		}
		new LocalAudioEffect("SPEECH_YAY_05", 1f, 0f, 1f).Start();
	}
}
