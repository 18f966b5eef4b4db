/*
 * Shows the player's rank from 1 to 4 as a number with its ordinal suffix, in a HUD prefab, and
 * restyles both labels for each rank. The constructor subscribes to the rank model and
 * instantiates the prefab under the skin. It also finds the two TextMeshPro labels with their
 * renderers and loads four number and four text materials by name. Each later change fires the
 * prefab's animation and swaps the texts and materials. Nothing from the model is displayed until
 * its first change.
 */
using System;
using UnityEngine;
using TMPro;

// INFO - For displaying the player's current rank in the top left hand corner.
public class WizardRankView : AbstractDataModelView<int>
{
	// FIELDS --------------------------------------------------------------------------------------

	private TextMeshPro _labelNumber;
	private TextMeshPro _labelText;
	private Material[] _numberMaterials;
	private Material[] _textMaterials;
	private MeshRenderer _numberRenderer;
	private MeshRenderer _textRenderer;
	private Animator _animation;

	// CONSTRUCTOR ---------------------------------------------------------------------------------

	public WizardRankView( DataModelInt model, GameObject skin ) : base( model, skin )
	{
		// _rank casts the model stored by the base constructor, which has already run at this
		// point.
		_rank.valueChanged += _HandleValueChanged;

		var rankObj = Singleton<ResourceManager>.instance.InstantiateByName( "WIZARD_HUD_RANK", new Vector3( 0.0f, 1.0f, 0.0f ), _skin );
		WBTools.SetLayerRecursively( rankObj, _skin.layer, WBTools.LayerType.ANY );

		_animation = rankObj.GetComponent<Animator>();
		_labelNumber = WBTools.FindChildByName( rankObj, "LabelNumber" ).GetComponent<TextMeshPro>();
		_labelText = WBTools.FindChildByName( rankObj, "LabelText" ).GetComponent<TextMeshPro>();
		_numberRenderer = WBTools.FindChildByName( rankObj, "LabelNumber" ).GetComponent<MeshRenderer>();
		_textRenderer = WBTools.FindChildByName( rankObj, "LabelText" ).GetComponent<MeshRenderer>();

		// Store each of the texture materials
		_numberMaterials = new Material[ 4 ];
		_textMaterials = new Material[ 4 ];
		// Index i holds the material for rank i + 1, loaded by the names ending 1 to 4.
		for( int i = 0; i < 4; i++ )
		{
			_numberMaterials[i] = (Material)Singleton<ResourceManager>.instance.GetRawByName( "RANK_NUMBER_MATERIAL_" + ( i + 1 ) );
			_textMaterials[ i ] = (Material)Singleton<ResourceManager>.instance.GetRawByName( "RANK_TEXT_MATERIAL_" + ( i + 1 ) );
		}
	}

	// PROPERTIES ----------------------------------------------------------------------------------

	private DataModelInt _rank
	{
		get { return (DataModelInt)_model; }
	}

	// METHODS -------------------------------------------------------------------------------------

	public override void Cleanup()
	{
		if( _rank != null )
			_rank.valueChanged -= _HandleValueChanged;
	}

	public override void Show( bool instant = false )
	{
		_skin.SetActive( true );
	}

	public override void Hide( bool instant = false )
	{
		_skin.SetActive( false );
	}

	private void _HandleValueChanged( int newValue, int prevValue )
	{
		// Ranks start at 1; the material arrays are indexed from 0
		_animation.SetTrigger( "NewRank" );
		_labelNumber.text = newValue.ToString();

		// Show ordinal number (eg 4TH, 3RD, 2ND)
		switch( newValue )
		{
			case 1:
				_labelText.text = "ST";
				break;
			case 2:
				_labelText.text = "ND";
				break;
			case 3:
				_labelText.text = "RD";
				break;
			case 4:
				_labelText.text = "TH";
				break;
			default:
				// A rank outside 1 to 4 throws here, before the material lookups that index the
				// four-element arrays. By then the trigger and the number text have already been
				// set.
				throw new Exception( "Error: Incorrect rank number stored. Rank " + newValue + " is out of range" );
		}
			
		_numberRenderer.material = _numberMaterials[newValue - 1];
		_textRenderer.material = _textMaterials[newValue - 1];
	}
}
