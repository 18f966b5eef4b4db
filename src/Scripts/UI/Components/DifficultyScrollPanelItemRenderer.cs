/*
 * Builds a difficulty entry for the mode-select scroll panel. It instantiates a prefab named after
 * the difficulty id, localizes the label and fills the LightSpells and DarkSpells containers from
 * the difficulty's explanation.
 */
using UnityEngine;
using TMPro;

public class DifficultyScollPanelItemRenderer:ModeSelectScrollPanelItemRenderer
{
	public DifficultyScollPanelItemRenderer(DifficultyModel selectModelIn):base(selectModelIn){

		this.skin = ResourceManager.instance.InstantiateByName("MODE_SELECT_DIFFICULTY_ITEM_" + selectModelIn.id );
		// _Init searches the skin, so it must follow the skin assignment.
		this._Init();
		
		this._label.text = LanguageManager.Gets ("DIFFICULTY_" + selectModelIn.id);

		GameObject lightSpell = WBTools.FindChildByName (this.skin, "LightSpells");
		GameObject darkSpell = WBTools.FindChildByName (this.skin, "DarkSpells");

		// Without an explanation id both containers are hidden; with one, a container whose magic
		// entry is null stays visible but empty.
		if (selectModelIn.ExplanationId == null) {
			lightSpell.SetActive (false);
			darkSpell.SetActive (false);
		} else {
			ExplanationStruct explan = ExplanationManager.instance.GetExplanation (selectModelIn.ExplanationId);

			if (explan.whiteMagic != null) {
				GameObject whiteMagic = ResourceManager.instance.InstantiateByName (explan.whiteMagic, Vector3.zero, lightSpell);
				// Each spell image gets the shared DIFFICULTY_ITEM_MATERIAL.
				Material bricksGui = (Material)ResourceManager.instance.GetRawByName ("DIFFICULTY_ITEM_MATERIAL");
				whiteMagic.GetComponent<UnityEngine.UI.Image> ().material = bricksGui;
			}
			if (explan.darkMagic != null) {

				GameObject DarkGO = ResourceManager.instance.InstantiateByName (explan.darkMagic, Vector3.zero, darkSpell);
				Material bricksGui = (Material)ResourceManager.instance.GetRawByName ("DIFFICULTY_ITEM_MATERIAL");
				DarkGO.GetComponent<UnityEngine.UI.Image> ().material = bricksGui;
			}
		}
	}
}
