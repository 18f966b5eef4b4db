/*
 * Plays a nudge effect in the given direction. Apply leaves a fading trail of ghost copies of the
 * brick graphic behind the brick, tilts the graphic and tweens it upright, plays a sound and
 * raises complete at once. The modifier stays on the brick until every trail effect finishes, then
 * removes itself. Meanwhile Update keeps the ghosts at the brick's current height.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BrickNudgeModifier : AbstractBrickModifier {
	private Vector3							_direction;
	private Tweener							_rotationTween;

	private const int						_GHOST_COUNT		= 8;
	private const float						_TRAIL_LENGTH		= 1.7f;

	private const float						_GRAPHIC_ROTATION	= 25;

	private const float						_ROTATION_TIME		= 0.1f;

	private const float						_TRAIL_ALPHA		= 0.6f;
	private const float						_TRAIL_TIME			= 0.3f;


	private List<TrailEffect> _trailEffects 					= new List<TrailEffect>();
	private List<GameObject> _clones 							= new List<GameObject>();

	public BrickNudgeModifier(Vector3 direction) : base() {
		_direction = direction;
	}

	public override void Cleanup() {
		foreach(TrailEffect puff in _trailEffects) {
			puff.complete -= _HandleTrailComplete;
			puff.Cleanup();
		}

		MaterialUtil.CleanupMaterials(this);

		// Completing the tween leaves the graphic at its end rotation.
		_CleanupRotationTween(true);
	}

	private void _CleanupRotationTween(bool complete = false) {
		if(_rotationTween != null && _rotationTween.IsActive()) {
			_rotationTween.Kill(complete);
		}
		_rotationTween = null;
	}
	
	public override void Apply() {
		// The trail runs opposite the nudge direction.
		Vector3 leanDirection = _direction;
		leanDirection.x = -leanDirection.x;
		leanDirection.y = -leanDirection.y;
		
		// Ghosts sort below the brick graphic, each one a step further back than the one before.
		int layer = _brick.graphic.GetComponent<SpriteRenderer>().sortingOrder - 1;

		for(int i = 0; i < _GHOST_COUNT; i++) {
			// Ghost i sits at i/8 of the 1.7-unit trail, so the first ghost is at the brick and
			// the last is about 1.49 units behind it.
			Vector3 positionOnTrail = Vector3.Lerp(_brick.globalPosition, _brick.globalPosition + (leanDirection * _TRAIL_LENGTH), i / (float)_GHOST_COUNT);

			GameObject clone = Object.Instantiate(_brick.graphic, positionOnTrail, _brick.rotation) as GameObject;

			clone.transform.localScale = Vector3.one * _brick.scale;

			SpriteRenderer[] renderers = clone.GetComponents<SpriteRenderer>();
			
			foreach(SpriteRenderer renderer in renderers) {
				Material nudgeMaterial = (Material) Singleton<ResourceManager>.instance.GetRawByName("NUDGE_TRAIL_MATERIAL");
				renderer.material = nudgeMaterial;
				renderer.sortingOrder = layer;
			}
			layer--;


			// The tilt and tween are redone on every loop pass, each pass killing the previous
			// tween unfinished, so only the last one runs. A rightward nudge tilts by -25 degrees
			// and any other by +25.
			_CleanupRotationTween();
			if(_direction.x > 0) {
				_brick.graphic.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -_GRAPHIC_ROTATION));
			} else {
				_brick.graphic.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _GRAPHIC_ROTATION));
			}
			_rotationTween = _brick.graphic.transform.DOLocalRotate(Vector3.zero, _ROTATION_TIME).SetEase(Ease.Linear);

			_clones.Add(clone);

			// Alpha falls with distance: 0.6 for the first ghost down to 0.075 for the eighth.
			TrailEffect textureTrail = new TrailEffect(clone, (1f - i / 8f) * _TRAIL_ALPHA, _TRAIL_TIME);
			_trailEffects.Add(textureTrail);
			textureTrail.complete += _HandleTrailComplete;
		}
		
		
		
		AudioEffect audioEffect = new LocalAudioEffect("SFX_BRICK_NUDGE", 1f, 0);
		audioEffect.Start();
		
		_OnComplete();
	}
	
	public override void Update() {
		foreach(GameObject clone in _clones) {
			if(clone != null) {
				Vector3 position = clone.transform.position;
				position.y = _brick.globalPosition.y;
				clone.transform.position = position;
			}
		}
	}
	
	public override AbstractBrickModifier Clone() {
		return new BrickNudgeModifier(_direction);
	}
	
	private void _HandleTrailComplete(AbstractEffect trailEffect) {
		trailEffect.complete -= _HandleTrailComplete;
		trailEffect.Cleanup();
		
		_trailEffects.Remove(trailEffect as TrailEffect);
		
		if(_trailEffects.Count == 0) {
			_brick.RemoveModifier(this);
		}
	}
}
