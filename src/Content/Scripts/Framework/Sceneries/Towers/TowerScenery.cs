/*
 * Decorative tower built from a prefab whose direct children act as bricks, plus a floor prefab,
 * both moved onto the given layer. Init hides every brick. AnimateIn either reveals them all at
 * once or lets Update reveal them progressively over BUILD_TIME, each with a small poof, playing a
 * pop sound at most once per interval. animateIn fires once every brick is visible. Clone returns
 * a copy that holds the same ids and must be initialized separately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TowerScenery : Scenery, IUpdatable
{
	public event Action animateIn;

	public const float BUILD_TIME = 1.5f;
	private const float _BRICK_SPAWN_AUDIO_INTERVAL = 0.075f;

	private string _towerResourceId;
	private string _floorId;

	private GameObject _towerScenery;
	private GameObject _floor;
	private bool _animating;
	private float _time;
	private float _timeSinceBrickSpawnAudio;
	private List<GameObject> _bricks;
	private int _brickIndex;

	public TowerScenery(string floorId, string towerResourceId)
	{
		_towerResourceId = towerResourceId;
		_floorId = floorId;
		_time = 0f;
		_timeSinceBrickSpawnAudio = 0f;
		_brickIndex = 0;
		_animating = false;
	}

	public override void Init(GameObject gameWorldContainer, string layer)
	{
		_towerScenery = Singleton<ResourceManager>.instance.InstantiateByName(_towerResourceId, Vector3.zero, gameWorldContainer);
		WBTools.SetLayerRecursively(_towerScenery, LayerMask.NameToLayer(layer), WBTools.LayerType.ANY);

		_bricks = new List<GameObject>();
		for (int i = 0; i < _towerScenery.transform.childCount; i++)
		{
			GameObject scenerPart = _towerScenery.transform.GetChild(i).gameObject;
			_bricks.Add(scenerPart);
			scenerPart.SetActive(false);
		}

		_floor = Singleton<ResourceManager>.instance.InstantiateByName(_floorId, Vector3.zero, gameWorldContainer);
		WBTools.SetLayerRecursively(_floor, LayerMask.NameToLayer(layer), WBTools.LayerType.ANY);
	}

	public void Update()
	{
		if (_animating)
		{
			_time += Time.deltaTime;
			_timeSinceBrickSpawnAudio += Time.deltaTime;
			float p = _time / BUILD_TIME;
			// The number of visible bricks follows the elapsed fraction, capped at the total. For
			// example, with 20 bricks at 0.6 seconds, p is 0.4 and 8 bricks are shown; the loop
			// reveals only the bricks beyond _brickIndex.
			int brickCount = Mathf.Min(_bricks.Count, Mathf.RoundToInt(_bricks.Count * p));

			for (int i = _brickIndex; i < brickCount; ++i)
			{
				GameObject brick = _bricks[i];
				brick.SetActive(true);
				GameObject poof = Singleton<ResourceManager>.instance.InstantiateByName("BRICK_SPAWN_POOF_SMALL", Vector3.zero, brick.transform.parent.gameObject);
				poof.transform.localPosition = brick.transform.localPosition;
				WBTools.SetLayerRecursively(poof, brick.layer, WBTools.LayerType.ANY);
			}

			if (_timeSinceBrickSpawnAudio > _BRICK_SPAWN_AUDIO_INTERVAL)
			{
				_timeSinceBrickSpawnAudio = 0f;
				// The last argument rises from 1 toward 1 + BUILD_TIME as the build progresses.
				MonoBehaviourSingleton<AudioManager>.instance.PlaySfx("SFX_BUBBLE_POP", 1f, 0f, 1f + p * BUILD_TIME);
			}

			_brickIndex = brickCount;

			// With no child bricks this finishes on the first animated frame.
			if (_brickIndex == _bricks.Count)
			{
				_animating = false;
				_OnAnimateIn();
			}
		}
	}

	public void AnimateIn(bool instant = false)
	{
		if (!instant)
		{
			_animating = true;
		}
		else
		{
			// Starts at _brickIndex so that bricks already revealed by a partial animation are
			// skipped.
			for (int i = _brickIndex; i < _bricks.Count; ++i)
			{
				GameObject brick = _bricks[i];
				brick.SetActive(true);
			}
			_OnAnimateIn();
		}
	}

	public override Scenery Clone()
	{
		return new TowerScenery(_floorId, _towerResourceId);
	}

	private void _OnAnimateIn()
	{
		if (animateIn != null)
		{
			animateIn();
		}
	}
}
