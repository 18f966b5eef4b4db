/*
 * Builds a HUD from the RACE_HUD skin with one next-brick view bound to NEXT_BRICK and placed at
 * the anchor origin, and starts it hidden.
 */
using UnityEngine;

public class RaceHUD : AbstractHUD
{
	public RaceHUD(GameModel gameModel, Rect viewPort, string id) : base("RACE_HUD", gameModel, viewPort)
	{
		var nextBrickSkin = Singleton<ResourceManager>.instance.InstantiateByName("HUD_NEXT_BRICK_VIEW", Vector3.zero, skin);
		nextBrickSkin.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
		NextBrickView nextBrickView = new NextBrickView(gameModel.GetDataModel<DataModelString>("NEXT_BRICK"), nextBrickSkin);
		nextBrickView.hidePosition = new Vector2(0f, 150f);
		_AddView(nextBrickView);
		
		// Hiding instantly leaves the view at its hide position until Show is called.
		Hide(true);
	}
}
