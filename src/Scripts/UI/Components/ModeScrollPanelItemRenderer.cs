/*
 * Builds a mode entry for the scroll panel from a WorldModel, choosing the prefab and label by the
 * world's type; any other SelectModel fails the cast.
 */
using UnityEngine;
using TMPro;

public class ModeScrollPanelItemRenderer:ModeSelectScrollPanelItemRenderer
{
	public ModeScrollPanelItemRenderer(SelectModel selectModelIn):base(selectModelIn){

		WorldModel worldModel = (WorldModel)selectModelIn;
		this.skin = ResourceManager.instance.InstantiateByName("MODE_SELECT_MODE_ITEM_" + worldModel.type );
		this._Init();
		
		this._label.text = LanguageManager.Gets ("MODE_" + ((WorldModel)selectModelIn).type);

	}
}
