/*
 * Shows a vertical column of floating HUD bricks for the bricks a puzzle needs, and takes one away
 * on each change of the bricks-left model. The constructor records the model's starting value and
 * subscribes to it. Show spawns that many bricks stacked down from the top. The bricks appear
 * either at full size or scaling in one after another, with a pop and a small poof as each tween
 * starts. Update bobs and tilts every brick around its resting spot each frame, and Cleanup
 * unsubscribes and kills this view's tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

// INFO - Displays icons of the number of bricks the puzzle requires as the player completes the puzzle.
public class WizardPuzzleBricksView : AbstractDataView
{
	// INTERNAL CLASSES ----------------------------------------------------------------------------

	private struct BrickStruct
	{
		/// <summary>
		/// Position in the column. It sets the pop's rising argument when the brick scales in.
		/// </summary>
		public int index;
		public GameObject brick;
		/// <summary>
		/// Resting position that Update sways around.
		/// </summary>
		public Vector3 startPos;
		/// <summary>
		/// Random phase between 0 and 5, so the bricks don't sway together.
		/// </summary>
		public float offset;
	}

	// FIELDS --------------------------------------------------------------------------------------

	private const int _TOP = 36;
	/// <summary>
	/// Vertical span shared by all bricks. The spacing is this span divided by the starting count.
	/// </summary>
	private const float _MAX_HEIGHT = 28.0f;
	private const float _BRICK_X = 11;

	private int											_initialBricksLeft;
	private List<BrickStruct>							_brickStructs;
	private DataModelInt 								_bricksLeft;
	private GameObject 									_worldContainer;
	private IBrickPicker								_brickPicker;
	private float 										_floorOffset;

	// CONSTRUCTORS -------------------------------------------------------------------------------

	public WizardPuzzleBricksView( GameObject worldContainer, IBrickPicker brickPicker, DataModelInt bricksLeft, float floorOffset ) : base( bricksLeft )
	{
		_worldContainer = worldContainer;

		_bricksLeft = bricksLeft;
		_initialBricksLeft = _bricksLeft.value;
		_brickStructs = new List<BrickStruct>();

		_bricksLeft.valueChanged += _HandleBricksLeftChanged;

		_brickPicker = brickPicker;
		_floorOffset = floorOffset;
	}

	public override void Cleanup()
	{
		if( _bricksLeft != null )
			_bricksLeft.valueChanged -= _HandleBricksLeftChanged;
		
		DoTweenUtil.CleanupTweens( this );
	}

	public void Update()
	{
		// Sine and cosine at different rates keep each brick within ±0.5 of its start, tilted up
		// to ±10 degrees.
		foreach( var bs in _brickStructs )
		{
			GameObject brick = bs.brick;

			brick.transform.localPosition = bs.startPos + new Vector3( Mathf.Sin( bs.offset + Time.time * 0.4852f ) * 0.5f, Mathf.Cos( bs.offset + Time.time * 0.7620f ) * 0.5f );
			brick.transform.localRotation = Quaternion.Euler( new Vector3( 0, 0, Mathf.Sin( bs.offset + Time.time * 0.5000f ) * 10.0f ) );
		}
	}

	public override void Show( bool instant )
	{
		for( int i = 0; i < _initialBricksLeft; i++ )
		{
			BrickStruct bs = new BrickStruct();

			bs.index = i;
			// With 4 bricks the spacing is 28 / 4 = 7, so the bricks sit at 36, 29, 22 and 15
			// above the floor offset.
			bs.startPos = new Vector3( _BRICK_X, _floorOffset + _TOP - i * _MAX_HEIGHT / _initialBricksLeft );
			bs.offset = UnityEngine.Random.Range( 0.0f, 5.0f );

			bs.brick = Singleton<ResourceManager>.instance.InstantiateByName( _brickPicker.ChooseBrick() + "_WIZARD_HUD", bs.startPos, _worldContainer );

			if( !instant )
			{
				bs.brick.transform.localScale = Vector3.zero;
				
				// Delays are staggered across half a second, so brick 2 of 4 waits 0.25 s. The
				// lambda captures this iteration's struct, which carries the brick and index the
				// handler uses.
				DoTweenUtil.AddTween( this, bs.brick.transform.DOScale( 1.0f, 0.5f ).SetDelay( i / (float)_initialBricksLeft * 0.5f ).SetEase( Ease.OutBack ).OnStart( () => { _HandleBrickInStart( bs ); } ) );
			}
			else
			{
				bs.brick.transform.localScale = Vector3.one;
			}

			WBTools.SetLayerRecursively( bs.brick, _worldContainer.layer, WBTools.LayerType.ANY );

			_brickStructs.Add( bs );
		}
	}

	private void _HandleBrickInStart( BrickStruct bs )
	{
		var brick = bs.brick;

		// t is 0 for the top brick and approaches 1 for the bottom, so the pop's last argument
		// climbs from 1 toward 2.5 down the column.
		float t = bs.index / (float)_initialBricksLeft;

		MonoBehaviourSingleton<AudioManager>.instance.PlaySfx( "SFX_BUBBLE_POP", 1.0f, 0.0f, 1 + t * 1.5f );

		var poof = Singleton<ResourceManager>.instance.InstantiateByName( "BRICK_SPAWN_POOF_SMALL", brick.transform.localPosition, brick.transform.parent.gameObject );
		WBTools.SetLayerRecursively( poof, brick.layer, WBTools.LayerType.ANY );
	}

	/// <summary>
	/// Any change event, in either direction and of any size, removes exactly one brick: the first
	/// in the list, which is the top of the column.
	/// </summary>
	private void _HandleBricksLeftChanged( int value, int prevValue )
	{
		if( _brickStructs.Count > 0 )
		{
			var bs = _brickStructs[0];

			var poof = Singleton<ResourceManager>.instance.InstantiateByName( "BRICK_SPAWN_POOF", bs.brick.transform.localPosition, _worldContainer );
			WBTools.SetLayerRecursively( poof, bs.brick.layer, WBTools.LayerType.ANY );

			GameObject.Destroy( bs.brick );

			// Remove on a struct list matches by field equality. Here that finds the entry just
			// read from index 0.
			_brickStructs.Remove( bs );
		}
	}
}
