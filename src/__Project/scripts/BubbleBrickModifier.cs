/*
 * Lifts a brick upward inside a bubble for a few seconds, then pops the bubble. Apply attaches the
 * bubble child, blocks stabilization and starts every tween: a rotation swing, a ramp of upward
 * force, a 3-second timeout and a 2-second flash delay. FixedUpdate pushes the brick up with the
 * current force on each physics step and wobbles the bubble's scale. The bubble pops when the
 * timeout ends, when the brick turns solid, when force can't be added, or on contact with the
 * tower's last brick or a "currentBrick" object; contact pops count as stomped and hand the brick
 * to PostBubbleBrickModifier.
 */
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;

public class BubbleBrickModifier : AbstractBrickModifier, IGameStatsInjectable
{
	/// <summary>
	/// Full bubble lifetime; it also sets the slow rotation's length, 3 - 1 = 2 seconds.
	/// </summary>
	private const float _BUBBLE_TIME_OUT = 3.0f;
	private const float _ROTATION_RANGE_MIN = 3.0f;
	private const float _ROTATION_RANGE_MAX = 12.0f;
	private const float _ROTATION_TIME = 1.0f;
	private const float _BUBBLE_FLASH = 2.0f;
	private const float _BUBBLE_WOBBLE_SCALE_MULTIPLIER = 0.025f;

	private GameObject _bubbleObject;
	private Tower _tower;
	
	private CollisionHandler _bubbleCollisionHandler;
	private List<Tweener> _tweeners;
	private System.Random _random;
	/// <summary>
	/// Both timers stay at zero; tweening them to zero only makes a delay whose OnComplete fires.
	/// </summary>
	private float _flashTimer;
	private float _bubbleTimer;
	/// <summary>
	/// Upward force applied each FixedUpdate; the tween at Apply drives it, and a pop zeroes it.
	/// </summary>
	private float _verticalForce;
	private float _toAngle;
	private string _resourceName;
	private float _brickScale;
	private int _rotateDirection;
	private bool _flashing;
	private float _wobbleTime;
	private AudioEffect _audioEffect;
	private float _bubbleScale;

	public BubbleBrickModifier(Tower tower, string resourceName, float brickscale = 1, float bubbleScale = 1)
    {
		_tower = tower;
		_resourceName = resourceName;
		_brickScale = brickscale;
		_random = new System.Random();
		_flashing = false;
		_tweeners = new List<Tweener>();
		_bubbleScale = bubbleScale;
	}

	public override void Cleanup()
	{
		if (_brick != null)
		{
			_brick.collisionEnter -= _HandleBrickCollision;
		}
		
		if (_bubbleCollisionHandler != null)
		{
			_bubbleCollisionHandler.triggerEnter -= _HandleBubbleCollision;
		}
		
		if (_audioEffect != null)
		{
			_audioEffect.Cleanup();
		}
		
		_CleanupBubble();
	}
	
	/// <summary>
	/// Kills each still-active tween and drops the list, re-allows the stabilization that Apply
	/// blocked, and removes the bubble child; every step checks for null, so a second call does
	/// nothing more.
	/// </summary>
	private void _CleanupBubble()
	{
		if (_tweeners != null)
		{
			foreach(Tweener tween in _tweeners)
			{
				if (tween != null && tween.IsActive())
				{
					tween.Kill();
				}
			}
		
			_tweeners = null;
		}
		
		if (_brick != null)
		{
			_brick.AllowStabilize();
		
			if (_bubbleObject != null)
			{
				_brick.RemoveChild(_resourceName);
			}
		}
		
		_bubbleObject = null;
		_bubbleCollisionHandler = null;
	}
	
	public override void Apply()
	{
		_brick.gravityScale = 1.0f;
		_brick.BlockStabilize();
		
		_bubbleObject = _brick.AddChild(new BrickChildStruct(_resourceName, true, true));
		var currentScale = _bubbleObject.transform.localScale;
		currentScale.x = currentScale.y = _bubbleScale;
		

		_bubbleCollisionHandler = _bubbleObject.AddComponent<CollisionHandler>();
		_bubbleCollisionHandler.triggerEnter += _HandleBubbleCollision;
		
		_brick.collisionEnter += _HandleBrickCollision;
		// The floating brick is left out of tower height until _RemoveBubble restores the flag.
		_brick.ignoreInHeightCalculations = true;

		_rotateDirection = _random.Next(0, 2) == 0 ? 1 : -1;
		// E.g. a draw of 7 with direction -1 on a brick at 30 degrees gives a target of 23
		// degrees.
		_toAngle = UnityEngine.Random.Range(_ROTATION_RANGE_MIN, _ROTATION_RANGE_MAX) * _rotateDirection + _brick.rotation.eulerAngles.z;
		
		_tweeners.Add(DOTween.To(()=> _brick.rotation, x=> _brick.rotation = x, new Vector3(0.0f, 0.0f, _toAngle), _ROTATION_TIME).SetEase(Ease.OutElastic).OnComplete(_SlowRotation));
		
		_tweeners.Add(_bubbleObject.transform.DORotate(new Vector3(0.0f, 0.0f, _bubbleObject.transform.rotation.eulerAngles.z + 50 * _rotateDirection), _BUBBLE_TIME_OUT).SetEase(Ease.Linear));
		
		_verticalForce = 17.5f * _brickScale;
		// Replaces the initial 17.5 from the first tween step: with brick scale 2, the force falls
		// from 43 to 36 over one second.
		_tweeners.Add(DOTween.To(_UpdateBrickPosition, 21.5f * _brickScale, 18.0f * _brickScale, _ROTATION_TIME).SetEase(Ease.Linear));
		_tweeners.Add(DOTween.To(()=> _bubbleTimer, x=> _bubbleTimer = x, 0f, _BUBBLE_TIME_OUT).OnComplete(() => _RemoveBubble()));
		_tweeners.Add(DOTween.To(()=> _flashTimer, x=> _flashTimer = x, 0f, _BUBBLE_FLASH).OnComplete(_FlashBubble));
		_wobbleTime = 0.0f;
	}
	
	public override void FixedUpdate()
	{
		// Either a solid brick or a failed AddForce ends the bubble early, without the stomp
		// follow-up.
		if (_brick.solid)
        {
			_RemoveBubble();
		}
		
		var wasAbleToAddForce = _brick.AddForce(new Vector3(0.0f, _verticalForce, 0.0f), ForceMode2D.Force);
		
		if (!wasAbleToAddForce)
		{
			_RemoveBubble();
		}
		
		// Each sine plus one spans 0 to 2, so x and y grow by up to 0.05 at different speeds; this
		// stops once flashing starts so it doesn't fight the flash scale tweens.
		if (!_flashing && _bubbleObject != null)
		{
			float scale = Mathf.Sin(_wobbleTime * 20.0f ) + 1.0f;
			float scale2 = Mathf.Sin(_wobbleTime * 10.0f ) + 1.0f;
			_bubbleObject.transform.localScale = new Vector3(_bubbleScale + scale * _BUBBLE_WOBBLE_SCALE_MULTIPLIER, _bubbleScale + scale2 * _BUBBLE_WOBBLE_SCALE_MULTIPLIER, 1.0f);
		}
		
		_wobbleTime += Time.deltaTime;
	}

	private GameStats _gameStats;
    
	public void SetGameStats(GameStats gameStats)
    {
        _gameStats = gameStats;
    }
    
	public override AbstractBrickModifier Clone()
	{
		return new BubbleBrickModifier(_tower, _resourceName, _brickScale, _bubbleScale);
	}
	
	private void _FlashBubble()
	{
		_flashing = true;
		
		if (_bubbleObject != null)
		{
			// Flashing alternates a grow and a shrink step, each 2 / 12 ≈ 0.17 s, and loops until
			// the bubble object is gone.
			_tweeners.Add(_bubbleObject.transform.DOScale(_bubbleScale + 0.2f, _BUBBLE_FLASH / 12.0f).OnComplete(_HandleShrinkFinished));
		}
	}

	private void _HandleShrinkFinished()
	{
		if (_bubbleObject != null)
		{
			_tweeners.Add(_bubbleObject.transform.DOScale(1.0f, _BUBBLE_FLASH / 12.0f).OnComplete(_FlashBubble));
		}
	}
	
	private void _SlowRotation()
	{
		
		// Continues 20 degrees further in the same direction, e.g. from 23 to 3, easing in over
		// the remaining 2 seconds.
		var toAngle = _toAngle + 20 * _rotateDirection;
		Ease easing = Ease.InQuad;
		_tweeners.Add(DOTween.To(()=> _brick.rotation, x=> _brick.rotation = x, new Vector3(0.0f, 0.0f, toAngle), _BUBBLE_TIME_OUT - _ROTATION_TIME).SetEase(easing));
	}
	
	private void _RemoveBubble()
	{
		_RemoveBubble(false);
	}
	
	/// <summary>
	/// Order matters: the stomp follow-up is applied first, then the pop effect uses the bubble's
	/// position, and only after that is the bubble child removed and completion signalled.
	/// </summary>
	private void _RemoveBubble(bool stomped)
	{
		if (_brick != null)
		{
			if (stomped)
			{
				var modifier = new PostBubbleBrickModifier();
                modifier.SetGameStats(_gameStats);
				_brick.ApplyModifier(modifier);
				
			}
			
			
			// The larger side in unscaled units, clamped to 2–4: a 5×1 brick picks
			// "BUBBLE_POP_PARTICLE_4", a 1×1 brick picks "_2".
			int roundedSize = Mathf.RoundToInt(Mathf.Max(_brick.width / _brick.scale, _brick.height / _brick.scale));
			roundedSize = Mathf.Min(roundedSize, 4);
			roundedSize = Mathf.Max(roundedSize, 2);
			string resourceName = "BUBBLE_POP_PARTICLE_" + roundedSize;
		
			if (_bubbleObject != null)
			{
				var effect = ResourceManager.instance.InstantiateByName(resourceName, _bubbleObject.transform.position);
				WBTools.SetLayerRecursively(effect, _bubbleObject.layer, WBTools.LayerType.ANY);
			
				var particle = effect.GetComponent<ParticleSystem>();
				// The effect object is destroyed once its particle system's duration has passed.
				UnityEngine.Object.Destroy(effect, particle.duration);
			
				_audioEffect = new RandomAudioEffect(new string[] {"SFX_BUBBLE_POP"}, 1, 0, 0.95f, 1.05f);
				_audioEffect.Start();
			}
		}
		
		if (_brick != null)
		{
			_brick.ignoreInHeightCalculations = false;
			
			_verticalForce = 0.0f;
			_brick.RemoveModifier(this);
			_brick.collisionEnter -= _HandleBrickCollision;
		}
		
		if (_bubbleCollisionHandler != null)
		{
			_bubbleCollisionHandler.triggerEnter -= _HandleBubbleCollision;
		}
		
		_CleanupBubble();
		
		_OnComplete();
	}
	
	private void _UpdateBrickPosition(float pNewValue)
	{
		_verticalForce = pNewValue;
	}
	
	private void _HandleBubbleCollision(Collider2D collider)
	{
		// Anything tagged "currentBrick" touching the bubble's trigger counts as a stomp.
		if (collider.gameObject.tag == "currentBrick")
		{
			_RemoveBubble(true);
		}
	}
	
	private void _HandleBrickCollision(Brick brick, Collision2D collision)
	{
		// A missing collision is treated as a stomp as well.
		if (collision == null)
		{
			_RemoveBubble(true);
			
			return;
		}
		
		var part = TowerPartColliderManager.GetTowerPart(collision.collider);
		var lastBrick = _tower.GetLastBrick();
		
		if (lastBrick != null && lastBrick == part)
		{
			_RemoveBubble(true);
		}
		else if (collision.gameObject.tag == "currentBrick")
		{
			_RemoveBubble(true);
		}
	}
}
