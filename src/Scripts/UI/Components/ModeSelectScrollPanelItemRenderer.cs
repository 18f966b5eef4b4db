/*
 * Base for mode-select panel entries: subclasses assign skin and then call _Init to find the Text
 * label, which SetVisibility fades.
 */
using UnityEngine;
using TMPro;

public class ModeSelectScrollPanelItemRenderer:ScrollPanelItemRenderer
{
	private const float _LABEL_FADE_SPEED = 2f;
	protected GameObject _labelObject;
	protected TextMeshProUGUI _label;
	
	public ModeSelectScrollPanelItemRenderer(SelectModel selectModelIn):base(selectModelIn){}

	protected void _Init(){
		_labelObject = WBTools.FindChildByName( this.skin, "Text" );
		_label = _labelObject.GetComponent<TextMeshProUGUI>();
	}

	public override void SetVisibility( float visibility ) {
		// Maps visibility to label alpha at double rate: 1 gives 1, 0.75 gives 0.5, and 0.5 or
		// less gives 0.
		float visibilityRatio = 1f - ( ( 1f - visibility ) * 2f );
		visibilityRatio = Mathf.Max( 0f, visibilityRatio );
		visibilityRatio = Mathf.Min( 1f, visibilityRatio );

		_label.alpha = visibilityRatio;
	}
}
