using System;
using UnityEngine;

/// <summary>
/// Put on a particle effect prefab: once the longest of its particle systems has played its duration, raises remove
/// and destroys the game object.
/// </summary>
public class ParticleSystemAutoDestroy : WBMonoBehaviour
{
	public event Action<ParticleSystemAutoDestroy> remove;

	private float _lifeTime = -1f;
	private float _time;
	private bool _removed;

	void Start()
	{
		_lifeTime = 0f;

		foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>())
		{
			_lifeTime = Mathf.Max(_lifeTime, particleSystem.duration);
		}
	}

	void Update()
	{
		if (_removed || _lifeTime < 0f)
		{
			return;
		}

		_time += Time.deltaTime;

		if (_time >= _lifeTime)
		{
			_removed = true;

			if (remove != null)
			{
				remove(this);
			}

			Destroy(gameObject);
		}
	}
}
