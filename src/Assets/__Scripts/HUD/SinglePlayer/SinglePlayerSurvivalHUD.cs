/*
 * Extends the single-player HUD with a bricks-left counter bound to BRICK_LEFT.
 */
using UnityEngine;

public class SinglePlayerSurvivalHUD : SinglePlayerHUD
{
	private DataModelInt _bricksLeft;

	public SinglePlayerSurvivalHUD(GameModel gameModel, Rect viewPort) : base(gameModel, viewPort)
	{
	}
	
	protected override void _CreateViews()
	{
		base._CreateViews();

		// Called from the base constructor, before this class's own constructor body runs. Unlike
		// SurvivalHUD, it does not check ContainsDataModel first.
		_bricksLeft = _gameModel.GetDataModel<DataModelInt>("BRICK_LEFT");
		
		var bricksSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_BRICKS_VIEW", Vector3.zero, skin);
		LabelViewInt bricksView = new LabelViewInt(_bricksLeft, bricksSkin);
		bricksView.hidePosition = new Vector2(0f, 150f);
		_AddView(bricksView);
	}
}
