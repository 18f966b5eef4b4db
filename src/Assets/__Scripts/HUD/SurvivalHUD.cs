/*
 * Builds a HUD on the LAST_WIZARD_STANDING_HUD skin with a next-brick view. A bricks-to-place
 * counter is added only when the game model has BRICK_LEFT. The HUD starts hidden.
 */
using UnityEngine;

public class SurvivalHUD : AbstractHUD
{
	DataModelInt _bricksLeft;

	public SurvivalHUD(GameModel gameModel, Rect viewPort, string id) : base("LAST_WIZARD_STANDING_HUD", gameModel, viewPort)
	{
		var nextBrickSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_NEXT_BRICK_VIEW", Vector3.zero, skin);
		nextBrickSkin.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
		NextBrickView nextBrickView = new NextBrickView(gameModel.GetDataModel<DataModelString>("NEXT_BRICK"), nextBrickSkin);
		nextBrickView.hidePosition = new Vector2(0f, 150f);
		_AddView(nextBrickView);

		// Game models without BRICK_LEFT simply get no counter, so the model is never asked for a
		// key it lacks.
		if (_gameModel.ContainsDataModel("BRICK_LEFT"))
		{
			_bricksLeft = _gameModel.GetDataModel<DataModelInt>("BRICK_LEFT");

			var bricksSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_BRICKS_VIEW", Vector3.zero, skin);
			BricksToPlaceView bricksView = new BricksToPlaceView(_bricksLeft, bricksSkin);
			bricksView.hidePosition = new Vector2(0f, 150f);
			_AddView(bricksView);
		}
		
		Hide(true);
	}
}
