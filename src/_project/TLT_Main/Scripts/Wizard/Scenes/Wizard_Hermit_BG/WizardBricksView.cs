/*
 * Shows one HUD brick for each brick the player starts with, orbiting in tilted ellipses, and
 * removes one brick each time the bricks-left model drops. The constructor subscribes to the model
 * and records its starting value. Show builds three tilted containers and deals the bricks into
 * them, hidden unless the show is instant. Update then reveals them over two seconds with poofs
 * and repeated pops, tweens the orbit speed up, and positions every brick each frame. Cleanup
 * unsubscribes and kills the tweens registered on this view.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

// INFO - Displays icons of the number of bricks the player has left to place as the player places bricks.
public class WizardBricksView : AbstractDataView, IUpdatable
{
	// INTERNAL CLASSES ----------------------------------------------------------------------------

	private class BrickStruct
	{
		public GameObject brick;
		/// <summary>
		/// Orbit phase in radians. It starts evenly spread around the circle and Update advances it
		/// each frame.
		/// </summary>
		public float angle;
		/// <summary>
		/// Radians per second at full speed, drawn between -1 and -1.5. Every brick therefore
		/// orbits the same way at slightly different rates.
		/// </summary>
		public float velocity;
		public SpriteRenderer sprite;
	}

	// FIELDS --------------------------------------------------------------------------------------

	private const float _TIME_BETWEEN_INTRO_AUDIO = 0.075f;

	private int							_brickCount;
	private List<BrickStruct> 			_bricks;
	private GameObject 					_skin;
	private DataModelInt _bricksLeft;
	/// <summary>
	/// Show spawns exactly this many bricks, whatever the model holds when Show runs.
	/// </summary>
	private int _initialBricksLeft;

	private IBrickPicker				_brickPicker;

	/// <summary>
	/// Number of bricks the intro has already revealed. Update reveals the indices from here up to
	/// the current target.
	/// </summary>
	private int _brickIndex;
	private float _time;
	private bool _animating;
	/// <summary>
	/// Multiplies every brick's velocity. It stays 0 during the reveal, so the bricks hold still,
	/// and is then tweened to 1. An instant Show sets it to 1 at once.
	/// </summary>
	private float _speedScale;
	private float _timeSinceBrickSpawnAudio;

	// CONSTRUCTORS -------------------------------------------------------------------------------

	public WizardBricksView( GameObject skin, IBrickPicker brickPicker, DataModelInt bricksLeft ) : base( bricksLeft )
	{
		_bricksLeft = bricksLeft;
		_brickPicker = brickPicker;

		_bricksLeft.valueChanged += _HandleBricksLeftChanged;

		_initialBricksLeft = _bricksLeft.value;

		_skin = skin;
		_bricks = new List<BrickStruct>();

		_time = 0.0f;
		_speedScale = 0.0f;

		_brickIndex = 0;
		_animating = false;
	}

	// METHODS ------------------------------------------------------------------------------------

	public override void Cleanup()
	{
		if( _bricksLeft != null )
			_bricksLeft.valueChanged -= _HandleBricksLeftChanged;

		DoTweenUtil.CleanupTweens( this );
	}

	public override void Show( bool instant )
	{
		List<GameObject> gameObjectLayers = new List<GameObject>();

		// Creates three containers rotated 75, 90 and 105 degrees. The outer two are raised by
		// 0.1, so each container's bricks trace an ellipse at a different tilt.
		for( int i = 0; i < 3; i++ )
		{
			var obj = new GameObject();
			gameObjectLayers.Add( obj );
			obj.transform.SetParent( _skin.transform );
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.Euler( new Vector3( 0, 0, 90 + (i - 1) * 15) );
			obj.transform.localPosition = new Vector3( 0, Mathf.Abs( i - 1 ) * 0.1f, 0 );
			WBTools.SetLayerRecursively( obj, _skin.layer, WBTools.LayerType.ANY );
		}

		for( int i = 0; i < _initialBricksLeft; i++ )
		{
			// Bricks are dealt round-robin, so brick i goes to container i % 3.
			var layerContainer = gameObjectLayers[i % gameObjectLayers.Count];
			BrickStruct bs = new BrickStruct();
			bs.brick = Singleton<ResourceManager>.instance.InstantiateByName( _brickPicker.ChooseBrick() + "_WIZARD_HUD", Vector3.zero, layerContainer );

			// Spreads the starting angles evenly. With 6 bricks, brick 3 starts at 3/6 * 2π = π.
			bs.angle = (i / (float)_initialBricksLeft) * Mathf.PI * 2.0f;
			bs.velocity = UnityEngine.Random.Range( -1.0f, -1.5f );
			bs.sprite = WBTools.FindChildByName( bs.brick, "Graphic" ).GetComponent<SpriteRenderer>();

			bs.brick.transform.localScale = new Vector3( 0.3f, 0.3f, 1.0f );

			// Inserting at the front reverses the spawn order. The last spawned brick is revealed
			// first, and _RemoveBrick, which takes from the end, removes the first spawned.
			_bricks.Insert( 0, bs );

			WBTools.SetLayerRecursively( bs.brick, _skin.layer, WBTools.LayerType.ANY );

			if ( !instant )
				bs.brick.SetActive( false );
		}

		// A non-instant show hands the reveal to Update. An instant show skips the reveal and
		// orbits at full speed right away.
		if( !instant )
			_animating = true;
		else
			_speedScale = 1.0f;
	}

	public override void Hide( bool instant )
	{

	}

	public void Update()
	{
		if( _animating )
		{
			_time += Time.deltaTime;

			_timeSinceBrickSpawnAudio += Time.deltaTime;

			// t reaches 1 after two seconds. With 8 bricks, at 0.5 s t is 0.25 and the target is
			// 2.
			var t = _time / 2.0f;
			int brickTarget = Mathf.Min( _bricks.Count, Mathf.RoundToInt( _bricks.Count * t ) );

			// Reveals every brick between the last shown index and the target, so one long frame
			// can reveal several. Each revealed brick gets a small poof at its spot inside its
			// container.
			for( int i = _brickIndex; i < brickTarget; i++ )
			{
				var bs = _bricks[i];
				var brick = bs.brick;

				brick.SetActive( true );

				var poof = Singleton<ResourceManager>.instance.InstantiateByName( "BRICK_SPAWN_POOF_SMALL", Vector3.zero, brick.transform.parent.gameObject );

				poof.transform.localPosition = brick.transform.localPosition;

				WBTools.SetLayerRecursively( poof, brick.layer, WBTools.LayerType.ANY );

				List<Renderer> particles = WBTools.GetComponentsRecursively< Renderer >( poof );

				// Put poof particles above spell sprite
				foreach ( var particle in particles )
				{
					particle.sortingOrder = bs.sprite.sortingOrder + 1;
				}
			}

			// The pop fires at most once per 0.075 s while animating, whether or not a brick
			// appeared. Its last argument grows as 1 + 1.5t, from 1 at the start to 2.5 at t = 1.
			if( _timeSinceBrickSpawnAudio > _TIME_BETWEEN_INTRO_AUDIO )
			{
				_timeSinceBrickSpawnAudio = 0.0f;

				MonoBehaviourSingleton<AudioManager>.instance.PlaySfx( "SFX_BUBBLE_POP", 1.0f, 0.0f, 1 + t * 1.5f );
			}

			_brickIndex = brickTarget;

			// With every brick shown, the speed is tweened from 0 to 1 over two seconds.
			// Registering the tween lets Cleanup kill it. With zero bricks this happens on the
			// first Update.
			if( _brickIndex == _bricks.Count )
			{
				DoTweenUtil.AddTween( this, DOTween.To(
					() => { return  _speedScale; },
					x => { _speedScale = x; },
					1.0f,
					2.0f
				) );

				_animating = false;
			}
		}

		// Runs every frame, whether or not the reveal is active, and includes bricks that are
		// still hidden.
		for( int i = 0; i < _bricks.Count; i++ )
		{
			GameObject brick = _bricks[i].brick;

			_bricks[i].angle += _speedScale * Time.deltaTime * _bricks[i].velocity;

			// Traces an ellipse 2 wide and 9 tall in the container's space. The container's
			// rotation of about 90 degrees turns the long axis sideways.
			float bx = Mathf.Cos( _bricks[i].angle ) * 2;
			float by = Mathf.Sin( _bricks[i].angle ) * 9;

			// sin(angle - π/2) equals -cos(angle). At angle π a brick is scaled to 0.8 and sorts
			// at 100, in front. At angle 0 it is scaled to 0.6 and sorts at 0.
			float scale = 0.7f + Mathf.Sin( _bricks[i].angle - Mathf.PI * 0.5f ) * 0.1f;
			_bricks[i].sprite.sortingOrder = Mathf.Sin( _bricks[i].angle - Mathf.PI * 0.5f ) > 0 ? 100 : 0;

			brick.transform.localPosition = new Vector3( bx, by );
			brick.transform.localScale = new Vector3( scale, scale, 1.0f );
			// Spin is a per-index offset plus 30 degrees per second of game time, so the bricks
			// don't turn in unison.
			brick.transform.localRotation = Quaternion.Euler( new Vector3( 0, 0, i * 1337 + Time.time * 30.0f ) );
		}
	}

	/// <summary>
	/// Removes the brick at the end of the list, with a large poof at its position. Does nothing if
	/// the list is empty.
	/// </summary>
	private void _RemoveBrick()
	{
		if( _bricks.Count > 0 )
		{
			var obj = _bricks[_bricks.Count - 1];

			var brick = obj.brick;

			var poof = Singleton<ResourceManager>.instance.InstantiateByName( "BRICK_SPAWN_POOF", brick.transform.localPosition, brick.transform.parent.gameObject );
			WBTools.SetLayerRecursively( poof, brick.layer, WBTools.LayerType.ANY );

			_bricks.Remove( obj );
			GameObject.Destroy( brick );
		}
	}

	/// <summary>
	/// Removes one brick per unit of the drop, so going from 5 to 2 removes three. Increases are
	/// ignored and never add bricks back.
	/// </summary>
	private void _HandleBricksLeftChanged( int bricksLeft, int bricksLeftPrev )
	{
		if( bricksLeft < bricksLeftPrev )
		{
			for( int i = 0; i < bricksLeftPrev - bricksLeft; i++ )
				_RemoveBrick();
		}
	}

}
