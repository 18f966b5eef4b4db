/*
 * Loads the BASE_HUD skin, calls the virtual _CreateViews so subclasses can add their own views,
 * then hides everything instantly.
 */
using UnityEngine;

public class SinglePlayerHUD : AbstractHUD
{
	public SinglePlayerHUD(GameModel gameModel, Rect viewPort) : base("BASE_HUD", gameModel, viewPort)
	{
		_CreateViews();

		Hide(true);
	}

	
	/// <summary>
	/// Overrides run during this constructor. Calling base._CreateViews adds the next-brick view at
	/// the point the override chooses.
	/// </summary>
	protected virtual void _CreateViews()
	{
		var nextBrickSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_NEXT_BRICK_VIEW", Vector3.zero, skin);
		NextBrickView nextBrickView = new NextBrickView(_gameModel.GetDataModel<DataModelString>("NEXT_BRICK"), nextBrickSkin);
		nextBrickView.hidePosition = new Vector2(0f, 150f);
		_AddView(nextBrickView);
	}
}
