using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fast falling brick leaves a fading trail: every few hundredths of a second a see-through copy of its graphic stays
/// behind and fades out. Once the brick has landed and the last copy has faded the modifier removes itself.
/// </summary>
public class TrailModifier : AbstractBrickModifier
{
	private const float _TRAIL_INTERVAL = 0.04f;
	private const float _TRAIL_TIME = 0.25f;
	private const float _TRAIL_ALPHA = 0.4f;

	private List<TrailEffect> _trailEffects = new List<TrailEffect>();
	private List<float> _trailTimes = new List<float>();
	private float _time;
	private bool _landed;

	public TrailModifier()
	{
	}

	public override void Cleanup()
	{
		if (_brick != null)
		{
			_brick.makePhysical -= _HandleMakePhysical;
		}

		foreach (TrailEffect trailEffect in _trailEffects)
		{
			trailEffect.Cleanup();
		}

		_trailEffects.Clear();
		_trailTimes.Clear();
	}

	public override void Apply()
	{
		_time = 0f;
		_landed = _brick.physical;

		if (!_landed)
		{
			_brick.makePhysical += _HandleMakePhysical;
		}

		_OnComplete();
	}

	public override void Update()
	{
		for (int i = _trailEffects.Count - 1; i >= 0; i--)
		{
			_trailTimes[i] -= Time.deltaTime;

			if (_trailTimes[i] <= 0f)
			{
				_trailEffects[i].Cleanup();
				_trailEffects.RemoveAt(i);
				_trailTimes.RemoveAt(i);
			}
		}

		if (!_landed && !_brick.paused)
		{
			_time += Time.deltaTime;

			if (_time >= _TRAIL_INTERVAL)
			{
				_time = 0f;
				_AddTrail();
			}
		}

		if (_landed && _trailEffects.Count == 0)
		{
			_brick.RemoveModifier(this);
		}
	}

	public override AbstractBrickModifier Clone()
	{
		return new TrailModifier();
	}

	private void _AddTrail()
	{
		// Only a separate graphic is copied, never the brick's own object with its colliders
		if (!_brick.hasGameObject || _brick.graphic == null || _brick.graphic == _brick.gameObject)
		{
			return;
		}

		GameObject clone = Object.Instantiate(_brick.graphic, _brick.graphic.transform.position, _brick.graphic.transform.rotation) as GameObject;
		clone.transform.localScale = Vector3.one * _brick.scale;
		WBTools.SetLayerRecursively(clone, _brick.layer, WBTools.LayerType.ANY);

		_trailEffects.Add(new TrailEffect(clone, _TRAIL_ALPHA, _TRAIL_TIME));
		_trailTimes.Add(_TRAIL_TIME);
	}

	private void _HandleMakePhysical(Brick brick)
	{
		_brick.makePhysical -= _HandleMakePhysical;
		_landed = true;
	}
}
