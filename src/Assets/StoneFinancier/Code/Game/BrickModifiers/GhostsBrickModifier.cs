using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Spawns up to _MAX_SKULLS ghosts around the brick and steers each onto an anchor on the brick.
/// After _delay it lifts and pushes the brick. It lets go on a collision, on a failed force, on a
/// state change or at _DROP_DELAY, then fades the ghosts and removes itself.
/// </summary>
public class GhostsBrickModifier : AbstractBrickModifier, IForegroundLayerInjectable, IGameControllerInjectable, IInjectable, ITowerInjectable
{
	//-------------------------------------------------------------------------
	private const float _ROTATION_RANGE_MIN = 3f;
	private const float _ROTATION_RANGE_MAX = 12f;
	private const float _ROTATION_TIME = 1f;
	private const float _FADE_OUT_MAX_DISTANCE = 2.5f;
	private const float _MIN_START_DISTANCE = 7f;
	private const float _MAX_START_DISTANCE = 12f;
	private const float _HORIZONTAL_FORCE = 2f;
	private const float _DROP_DELAY = 4f;
	private const int _MAX_SKULLS = 3;
	//-------------------------------------------------------------------------
	private Tower _tower;
	private List<Tweener> _tweeners;
	private List<Ghost> _ghosts;
	private Dictionary<WorldObject, Transform> _ghostOffsets;
	private List<Transform> _offsets;
	private float _verticalForce;
	private float _horizontalForce;
	private float _toAngle;
	/// <summary>
	/// FixedUpdate compares this against _DROP_DELAY. With a delay of 4 or more, the brick is
	/// released no later than the step in which it would have been grabbed.
	/// </summary>
	private float _delay = 1f;
	private int _rotateDirection;
	private int _foregroundLayer;
	private AbstractGameController _gameController;
	private bool _floating;
	private bool _falling;
	private float _time;
	private int _skullsOutComplete;
	private bool _skullsMovingOut;
	//-------------------------------------------------------------------------
	private AudioEffect _attackAudioEffect;
	private AudioEffect _grabAudioEffect;
	//-------------------------------------------------------------------------
	public GhostsBrickModifier(float delay) : base(null)
	{
		// Only the delay is kept, so Clone can reproduce it. The lists are created here because
		// Cleanup and _CleanupTweeners walk them even when Apply spawned nothing.
		_delay = delay;
		_tweeners = new List<Tweener>();
		_ghosts = new List<Ghost>();
	}
	//-------------------------------------------------------------------------
	public override void Cleanup()
	{
		// Every handler this modifier attaches is detached here before the base cleanup runs.
		if (_ghosts != null)
		{
			// Tell each of our Ghosts to clean up
			foreach (Ghost ghost in _ghosts)
			{
				if (ghost != null)
				{
					ghost.init -= _HandleGhostInitialized;
					ghost.Cleanup();
				}
			}
		}

		if (_attackAudioEffect != null)
		{
			_attackAudioEffect.Cleanup();
		}

		if (_grabAudioEffect != null)
		{
			_grabAudioEffect.finish -= _HandleGrabAudioFinished;
			_grabAudioEffect.Cleanup();
		}
		
		if (_brick != null)
		{
			_brick.collisionEnter -= _HandleBrickCollision;
		}

		if (_gameController != null)
		{
			_gameController.stateChange -= _HandleStateChanged;
		}

		_CleanupTweeners();

		base.Cleanup();
	}
	//-------------------------------------------------------------------------
	private void _CleanupTweeners()
	{
		// Free all active tweeners
		foreach (Tweener tweener in _tweeners)
		{
			// Finished tweens are skipped. The list is emptied either way.
			if (tweener.IsActive())
			{
				tweener.Kill();
			}
		}
		_tweeners.Clear();
	}
	//-------------------------------------------------------------------------
	public override void Apply()
	{
		_time = 0f;
		_ghostOffsets = new Dictionary<WorldObject, Transform>();

		// Without this resource no ghosts are spawned and no attack audio plays, but the modifier
		// still completes.
		if (Singleton<ResourceManager>.instance.ResourceExists(_brick.resourceId + "_EDGE_DECORATION_CONTAINER"))
		{
			// Create new wrapper GameObject, put it on the brick (or brick's graphic)
			GameObject ghostContainers = Singleton<ResourceManager>.instance.InstantiateByName(_brick.resourceId + "_EDGE_DECORATION_CONTAINER", Vector3.zero, null);
			_brick.AddGraphic(ghostContainers);

			// Reset container transform values
			ghostContainers.transform.localPosition = Vector3.zero;
			ghostContainers.transform.localScale = Vector3.one;
			ghostContainers.transform.localRotation = Quaternion.identity;

			// Get different parts that we can put our Skulls
			int totalOffsets = ghostContainers.transform.childCount;
			// A container with 5 children gives 3 ghosts. One with 2 children gives 2.
			int total = Mathf.Min(_MAX_SKULLS, totalOffsets);

			// Create a list of available offsets
			_offsets = new List<Transform>();
			// Every child becomes an anchor candidate, even past _MAX_SKULLS. Each initialized
			// ghost claims one and removes it from the list.
			for (int i = 0; i < totalOffsets; i++) {
				Transform offset = ghostContainers.transform.GetChild(i);
				_offsets.Add(offset);
			}

			// Remove all placeholder sprite renderers
			List<SpriteRenderer> components = WBTools.GetComponentsRecursively<SpriteRenderer>(ghostContainers);
			foreach (SpriteRenderer component in components)
			{
				GameObject.Destroy(component);
			}

			string[] ghostResources = { ResourceName.GHOST_1, ResourceName.GHOST_2 };
			for (int i = 0; i < total; i++)
			{
				// Find a position around the current block to create a Skull
				float angle = Random.Range(0f, Mathf.PI * 2f);
				// This places the ghost on a ring 7 to 12 units from the brick's global position.
				// Angle PI/2 and distance 10 put it 10 units straight above.
				float distance = Random.Range(_MIN_START_DISTANCE, _MAX_START_DISTANCE);
				float y = Mathf.Sin(angle) * distance;
				float x = Mathf.Cos(angle) * distance;

				// Create a Skull near the top of the Brick
				Ghost ghost = new Ghost();
				// Ghosts are tracked in _ghosts and _ghostOffsets only by this init handler, not
				// in this loop.
				ghost.init += _HandleGhostInitialized;

				// The integer Random.Range excludes its upper bound, so the index is 0 or 1.
				_gameController.RequestWorldObject(ghost, ghostResources[Random.Range(0, ghostResources.Length)], _brick.globalPosition + new Vector3(x, y), _foregroundLayer);
			}

			// Audio to indicate that the Skulls are leaving
			_PlayAttackAudio();
		}

		// Completes at once. Lifting and removal run later in FixedUpdate.
		_OnComplete();
	}
	//-------------------------------------------------------------------------
	public override void FixedUpdate()
	{
		// Keep track of how long ago the modifier was applied
		_time += Time.fixedDeltaTime;

		// Both forces are zero until floating starts. A failed AddForce ends the effect.
		if (!_falling) {
			// Add a force to make them follow
			bool success = _brick.AddForce(new Vector3(_horizontalForce, _verticalForce), ForceMode2D.Force);
			if (!success)
			{
				_RemoveGhosts();
			}
		}

		if (!_falling) {
			for (int i = 0; i < _ghosts.Count; i++) {
				Ghost ghost = _ghosts[i];
				// Every tracked ghost has an entry here, because both collections are filled
				// together in the init handler.
				Transform offset = _ghostOffsets[ghost];
				Vector3 target = offset.position;
				Vector3 velocity = Vector3.zero;

				// Get the offset from the skull to the target
				Vector3 deltaPosition = target - ghost.globalPosition;
				int direction = 1;

				// While approaching, the speed is the remaining distance over the remaining time
				// (_delay - _time), capped at one frame's full distance. Example: 6 units away
				// with 0.5 s left at 60 fps gives a step of 6 / 0.5 / 60 = 0.2 units.
				if (_time < _delay) {
					// Move to the position, mindful about reaching the end
					float percentageRemaining = _time / _delay;
					float timeRemaining = (1f - percentageRemaining) * _delay;
					float distance = Mathf.Min(deltaPosition.magnitude / timeRemaining, deltaPosition.magnitude / Time.deltaTime);
					velocity = deltaPosition.normalized * distance * Time.deltaTime;
					direction = (velocity.x > 0f ? 1 : -1);
				} else {
					// Move to the position
					velocity = deltaPosition;
					direction = (_horizontalForce > 0f ? 1 : -1);
				}

				Vector3 currentPosition = ghost.globalPosition;
				currentPosition += velocity;
				ghost.globalPosition = currentPosition;
				ghost.direction = direction;
				// The tilt swings by up to 20 degrees each way. Adding i puts the ghosts out of
				// phase.
				ghost.rotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Sin((_time + i) * 4f) * 20f));
			}
		}

		// If enough time has passed, start rotating and wiggling to keep it going around
		if (_time >= _delay && !_floating && !_falling)
		{
			_StartFloating();
		}

		// After a while, drop the block
		if (_time >= _DROP_DELAY && !_falling)
		{
			// At 4 seconds after Apply the brick is released, whatever else happened.
			_RemoveGhosts();
		}
	}
	//-------------------------------------------------------------------------
	public void RemoveGhosts()
	{
		// Repeated calls do nothing once the fade-out has started.
		_RemoveGhosts();
	}
	//-------------------------------------------------------------------------
	public override AbstractBrickModifier Clone()
	{
		return new GhostsBrickModifier(_delay);
	}
	//-------------------------------------------------------------------------
	public void SetForegroundLayer(int foregroundLayer)
	{
		_foregroundLayer = foregroundLayer;
	}
	//-------------------------------------------------------------------------
	public void SetTower(Tower tower)
	{
		_tower = tower;
	}
	//-------------------------------------------------------------------------
	public void SetGameController(AbstractGameController gameController)
	{
		_gameController = gameController;
		_gameController.stateChange += _HandleStateChanged;
	}

	//-------------------------------------------------------------------------
	private void _StartFloating()
	{
		// Start wiggling a bit
		_floating = true;

		// Check for collisions
		_brick.collisionEnter += _HandleBrickCollision;
		// The carried brick is left out of the tower height until release.
		_brick.ignoreInHeightCalculations = true;

		// Figure out which direction to rotate around
		_rotateDirection = 1;
		// _rotateDirection is always 1 here. A brick at 30 degrees springs to between 33 and 42
		// degrees.
		_toAngle = Random.Range(_ROTATION_RANGE_MIN, _ROTATION_RANGE_MAX) * _rotateDirection + _brick.rotation.eulerAngles.z;
		_tweeners.Add(DOTween.To(
			() => _brick.rotation, 
			x => _brick.rotation = x, 
			new Vector3(0f, 0f, _toAngle), 
			_ROTATION_TIME).SetEase(Ease.OutElastic));

		// Skulls are floating now
		// Lift the brick upwards and push it sideways
		_verticalForce = 17.5f * _brick.scale;
		// The push points away from x = 0. The tween below then sweeps the vertical force from
		// 21.5 to 18 times the scale over 1 s. At scale 2 that is 43 down to 36.
		_horizontalForce = (_brick.localPosition.x > 0f ? 2f : -2f) * _brick.scale;

		// Finely adjust the vertical force to balance out nicely
		_tweeners.Add(DOTween.To(_UpdateBrickForce, 21.5f * _brick.scale, 18.0f * _brick.scale, 1f).SetEase(Ease.Linear));

		_PlayGrabAudio();
	}
	//-------------------------------------------------------------------------
	private void _UpdateBrickForce(float pNewValue)
	{
		_verticalForce = pNewValue;
	}

	//-------------------------------------------------------------------------
	private void _RemoveGhosts()
	{
		// Guarded so forces, tweens and the collision listener are torn down only once.
		if (!_falling && _brick != null)
		{
			// Tweens are killed first, so the force tween stops writing _verticalForce after it is
			// zeroed.
			_CleanupTweeners();
			_falling = true;
			_brick.ignoreInHeightCalculations = false;
			_verticalForce = 0f;
			_horizontalForce = 0f;

			// Stop listening for collisions
			_brick.collisionEnter -= _HandleBrickCollision;
		}

		// Remove each skull with a little animation
		if (!_skullsMovingOut) {
			// The fade is guarded separately, so only the first call starts it.
			_skullsMovingOut = true;
			_skullsOutComplete = 0;

			// With no tracked ghosts, no fade completion would ever fire, so the modifier removes
			// itself here.
			if (_ghosts.Count == 0) {
				// No ghosts, just remove the brick modifier
				_brick.RemoveModifier(this);
			} else {
				for (int i = 0; i < _ghosts.Count; i++) {
					Ghost ghost = _ghosts[i];

					// Each ghost drifts up to 2.5 units on each axis while it fades over 0.5 s.
					Vector3 offset = ghost.globalPosition + new Vector3(Random.Range(-_FADE_OUT_MAX_DISTANCE, _FADE_OUT_MAX_DISTANCE), Random.Range(-_FADE_OUT_MAX_DISTANCE, _FADE_OUT_MAX_DISTANCE), 0f);
					_tweeners.Add(DOTween.To(
						() => ghost.globalPosition,
						x => ghost.globalPosition = x,
						offset, 0.5f));

					// These fade tweens go into _tweeners after the kill above, so Cleanup can
					// still stop them. The modifier is removed once every fade has completed.
					_tweeners.Add(DOTween.To(
						() => ghost.alpha,
						x => ghost.alpha = x,
						0f, 0.5f).OnComplete(_HandleSkullOutComplete));
				}
			}
		}
	}
	//-------------------------------------------------------------------------
	private void _PlayAttackAudio()
	{
		_attackAudioEffect = new RandomAudioEffect(new string[] { "SFX_SKELETON_ATTACK_1", "SFX_SKELETON_ATTACK_2", "SFX_SKELETON_ATTACK_3", "SFX_SKELETON_ATTACK_4" }, 1f, 0f, 0.95f, 1.05f, false, false, true, true);
		_attackAudioEffect.Start();
	}
	//-------------------------------------------------------------------------
	private void _PlayGrabAudio()
	{
		_grabAudioEffect = new RandomAudioEffect(new string[] { "SFX_SKELETON_BITE_1", "SFX_SKELETON_BITE_2"}, 1f, 0f, 0.95f, 1.05f, false, false, true, true);
		// The handler detaches itself from each finished effect and restarts the audio only while
		// floating and not falling.
		_grabAudioEffect.finish += _HandleGrabAudioFinished;
		_grabAudioEffect.Start();
	}
	//-------------------------------------------------------------------------
	private void _HandleBrickCollision(Brick obj, Collision2D collision)
	{
		// Collisions are heard only from _StartFloating on, because that is where this handler is
		// attached.
		TowerPart hitTowerPart = TowerPartColliderManager.GetTowerPart(collision.collider);

		Brick lastBrick = _tower.GetLastBrick();
		// Only the tower's last brick or an object tagged "currentBrick" releases the brick. Other
		// contacts are ignored.
		if (lastBrick != null && lastBrick == hitTowerPart) {
			// Hit the base, disappear
			_RemoveGhosts();
		} else if (collision.gameObject.tag == "currentBrick") {
			// Hit the current brick
			_RemoveGhosts();
		}
	}
	//-------------------------------------------------------------------------
	private void _HandleSkullOutComplete() 
	{ 
		_skullsOutComplete++;
		if (_ghosts.Count == _skullsOutComplete) {
			// All skulls have moved out, remove the modifier
			_brick.RemoveModifier(this);
		}
	}
	//-------------------------------------------------------------------------
	private void _HandleGrabAudioFinished(AbstractEffect effect)
	{
		effect.finish -= _HandleGrabAudioFinished;

		if (_floating && !_falling)
		{
			// Keep restarting the grab audio, to signal that the ghosts are holding the block
			_PlayGrabAudio();
		}
	}
	//-------------------------------------------------------------------------
	private void _HandleGhostInitialized(WorldObject worldObject)
	{
		// Select a random offset, and remove from the list
		Transform offset = _offsets[Random.Range(0, _offsets.Count - 1)];
		// Dictionary.Add throws if the same world object initializes twice.
		_offsets.Remove(offset);

		// Track the Ghost and offset
		_ghostOffsets.Add(worldObject, offset);

		// Track ghosts
		_ghosts.Add((Ghost)worldObject);
	}
	//-------------------------------------------------------------------------
	private void _HandleStateChanged(string newState, string prevState)
	{
		// Any state other than "GAME" releases the brick. The handler unsubscribes first so later
		// state changes do nothing.
		if (newState != "GAME")
		{
			// Game is ending, clean up
			_gameController.stateChange -= _HandleStateChanged;
			_RemoveGhosts();
		}
	}
}
