/*
 * Extends the single-player HUD with a counter bound to BRICKS_TO_PLACE, added after the base
 * next-brick view.
 */
using UnityEngine;

public class SinglePlayerPuzzleHUD : SinglePlayerHUD
{
	public SinglePlayerPuzzleHUD(GameModel gameModel, Rect viewPort) : base(gameModel, viewPort)
	{
	}

	protected override void _CreateViews()
	{
		base._CreateViews();

		// This runs from the base constructor, so it can only use fields that AbstractHUD has
		// already set, such as _gameModel.
		var bricksSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_BRICKS_VIEW", Vector3.zero, skin);
		LabelViewInt bricksView = new LabelViewInt(_gameModel.GetDataModel<BricksToPlaceModel>("BRICKS_TO_PLACE"), bricksSkin);
		bricksView.hidePosition = new Vector2(0f, 150f);
		_AddView(bricksView);
	}
}
