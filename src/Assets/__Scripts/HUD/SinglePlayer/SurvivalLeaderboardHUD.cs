/*
 * Builds the leaderboard layout for survival. It adds a background view first, then the base
 * next-brick view, then a foreground label showing BRICK_COUNT, then a highscore view.
 */
using UnityEngine;

public class SurvivalLeaderboardHUD : SinglePlayerHUD
{
	private DataModelInt _brickCount;

	public SurvivalLeaderboardHUD(GameModel gameModel, Rect viewPort) : base(gameModel, viewPort)
	{
	}

	protected override void _CreateViews()
    {
	    _brickCount = _gameModel.GetDataModel<DataModelInt>("BRICK_COUNT");

		// The background is created and added before base._CreateViews, so it comes before every
		// other view in both creation and view-list order.
		var backgroundSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_BRICKS_VIEW_LEADERBOARD_BACKGROUND", Vector3.zero, skin);
        GameObjectView backgroundView = new GameObjectView(backgroundSkin);
        backgroundView.hidePosition = new Vector2(0f, 150f);
        _AddView(backgroundView);

	    base._CreateViews();

        var bricksSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_BRICKS_VIEW_LEADERBOARD_FOREGROUND", Vector3.zero, skin);
        LabelViewInt bricksView = new LabelViewInt(_brickCount, bricksSkin);
        bricksView.hidePosition = new Vector2(0f, 150f);
        _AddView(bricksView);

		var highscoreSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_HIGHSCORE_VIEW", Vector3.zero, skin);
		// The highscore view gets the same BRICK_COUNT model as the label, so it shows whichever
		// is larger, the stored highscore or the current count.
		HighscoreView highscoreView = new HighscoreView(
			_gameModel.GetDataModel<DataModelInt>("HIGHSCORE"),
			_gameModel.GetDataModel<DataModelInt>("BRICK_COUNT"),
			highscoreSkin
		);
		highscoreView.hidePosition = new Vector2(0f, 150f);
		_AddView(highscoreView);
    }
}
