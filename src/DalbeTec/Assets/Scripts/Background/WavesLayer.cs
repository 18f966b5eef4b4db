/*
 * Spawns short-lived wave sprites in a horizontal band near the bottom of the view. Every frame
 * Update stretches the wave container vertically by the layer zoom. Every 1.4 seconds it also
 * creates one wave at a random x and at a height tied to its random size. Tweens then fade each
 * wave in and out, swell and shrink it, and drift it right over six seconds. The wave is destroyed
 * when the drift completes; Cleanup kills all tracked tweens without completing them and destroys
 * any waves left.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class WavesLayer : BackgroundLayer
{
	// Constants.
	private const float _TIME_BETWEEN_WAVES = 1.4f;
	private const float _START_SCALE_Y = 0.2f;
	private const float _END_SCALE_Y = 0.7f;
	private const float _TIME = 6.0f;
	private const float _MOVE_X_AMOUNT = 4.0f;
	private const float _START_ALPHA = 0.0f;
	private const float _END_ALPHA = 1.0f;

	// Members.
	private Vector3 _bottomLeft;
	private Vector3 _topRight;
	private float _time;
	private float _height;
	/// <summary>
	/// Offset above the view bottom where spawning starts; _height is the extra random range above
	/// it.
	/// </summary>
	private float _y;
	private float _maxScale;
	private float _minScale;
	private GameObject _waveContainer;
	private List<GameObject> _waves;
	private List<Sequence> _sequences = new List<Sequence>();
	private List<Tweener> _tweeners = new List<Tweener>();


	public WavesLayer(float y, float height, float maxScale, float minScale, string sortingLayer, Camera camera, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
	{
		_waves = new List<GameObject>();
		_waveContainer = new GameObject();
		_waveContainer.name = "WaveContainer";
		_waveContainer.layer = _layerContainer.layer;
		_waveContainer.transform.SetParent(_layerContainer.transform, false);
		Vector3 waveContainerPosition = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.0f));
		waveContainerPosition.z = 0.0f;
		_waveContainer.transform.position = waveContainerPosition;
		_waveContainer.transform.localScale = Vector3.one;
		_bottomLeft = _waveContainer.transform.InverseTransformPoint(camera.ViewportToWorldPoint(Vector3.zero));
		_topRight = _waveContainer.transform.InverseTransformPoint(camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f)));
		_y = y;
		_height = height;
		_maxScale = maxScale;
		_minScale = minScale;
	}

	public override void Cleanup()
	{
		// Kill tweens.
		if (_sequences != null)
		{
			// Iterates a copy because Kill fires OnKill callbacks that remove entries from the
			// live list.
			foreach (Sequence sequence in _sequences.ToArray())
			{
				if (sequence != null && sequence.IsActive() == true)
				{
					sequence.Kill(false);
				}
			}
			_sequences.Clear();
		}
		if (_tweeners != null)
		{
			foreach (Tweener tweener in _tweeners.ToArray())
			{
				if (tweener != null && tweener.IsActive() == true)
				{
					tweener.Kill(false);
				}
			}
			_tweeners.Clear();
		}

		// Cleanup wave(s).
		if (_waves != null)
		{
			// Kill(false) above does not complete the tweens, so _HandleTweenComplete never ran
			// for these waves and they must be destroyed here.
			foreach (GameObject wave in _waves)
			{
				if (wave != null)
				{
					DOTween.Kill(wave, false);
					SpriteRenderer waveRenderer = wave.GetComponent<SpriteRenderer>();
					DOTween.Kill(waveRenderer, false);
					GameObject.Destroy(wave);
				}
			}
		}

		// Call base.
		base.Cleanup();
	}

	public override void Update()
	{
		base.Update();

		_time += Time.deltaTime;

		// ZOOM //
		_waveContainer.transform.localScale = new Vector3(1.0f, _zoom, 1.0f);

		// Resets _time to zero instead of subtracting, so at most one wave spawns per frame.
		if (_time > _TIME_BETWEEN_WAVES)
		{
			GameObject wave = Singleton<ResourceManager>.instance.InstantiateByName("WAVE", Vector3.zero, _waveContainer);

			// Set random scale.
			float random = UnityEngine.Random.Range(0.0f, 1.0f);
			float scaleDifference = _maxScale - _minScale;
			// E.g. max 0.5, min 0.2 and random 0.25 give 0.5 - 0.25 × 0.3 = 0.425. Random 0 gives
			// the largest wave.
			float scale = _maxScale - (random * scaleDifference);

			// Set alpha.
			SpriteRenderer waveRenderer = wave.GetComponent<SpriteRenderer>();
			Color waveColor = waveRenderer.color;
			waveColor.a = _START_ALPHA;
			waveRenderer.color = waveColor;
			wave.transform.localScale = new Vector3(scale, scale * _START_SCALE_Y);

			// Do fading & scaling.
			Sequence sequence = DOTween.Sequence();
			// Fade and swell each take three seconds up and three down, matching the six-second
			// drift.
			sequence.Append(waveRenderer.DOFade(_END_ALPHA, _TIME / 2.0f));
			sequence.Append(waveRenderer.DOFade(_START_ALPHA, _TIME / 2.0f));
			sequence.OnKill(delegate () { _sequences.Remove(sequence); });
			_sequences.Add(sequence);

			sequence = DOTween.Sequence();
			sequence.Append(wave.transform.DOScale(new Vector3(scale, scale * _END_SCALE_Y), _TIME / 2.0f));
			sequence.Append(wave.transform.DOScale(new Vector3(scale, scale * _START_SCALE_Y), _TIME / 2.0f));
			sequence.OnKill(delegate () { _sequences.Remove(sequence); });
			_sequences.Add(sequence);

			// Set random position.
			float yDifference = random * _height;
			wave.transform.localPosition = new Vector3(UnityEngine.Random.Range(_bottomLeft.x, _topRight.x), _bottomLeft.y + _y + yDifference);

			// Move.
			Tweener tweener = wave.transform.transform.DOLocalMove(wave.transform.localPosition + new Vector3(_MOVE_X_AMOUNT * scale, 0.0f), _TIME, false).OnComplete(delegate () { _HandleTweenComplete(wave); });
			// Drops the tweener from tracking when it is killed, which by default follows
			// completion.
			tweener.OnKill(delegate () { _tweeners.Remove(tweener); });
			_tweeners.Add(tweener);

			_waves.Add(wave);
			WBTools.SetLayerRecursively(wave, _waveContainer.layer);

			_time = 0.0f;
		}
	}

	private void _HandleTweenComplete(GameObject wave)
	{
		// Removes the wave from tracking first so Cleanup won't destroy it again.
		if (_waves.Contains(wave) == true)
		{
			_waves.Remove(wave);
		}
		GameObject.Destroy(wave);
	}
}
