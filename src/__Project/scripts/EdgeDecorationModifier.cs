/*
 * Grows random decorations on a brick's edges. Apply instantiates a container prefab named from
 * the brick's resource id, whose children only mark spots and angles. With angle limiting on,
 * markers tilted beyond ±45 degrees are dropped. Each kept marker gets a random decoration with
 * probability _chance, and then every marker is destroyed. Each decoration starts at zero scale
 * and after a random delay grows linearly, then elastically, raising decorationPartAnimationStart
 * as growth begins. Apply signals completion at once while the animations keep running.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class EdgeDecorationModifier : AbstractBrickModifier
{
	private const float _LINEAR_TWEEN_TIME = 0.1f;
	private const float _ELASTIC_TWEEN_TIME = 0.4f;

	private Sequence _sequence;

	private List<string> _resources;
	private GameObject _decorationContainer;
	private float _minDelay;
	private float _maxDelay;
	private float _delay;
	private float _chance;
	private string _sortingLayer;
	private Color[] _decorationColours;

	private List<GameObject> _decorations;
	private bool _limitToAngle;

	public EdgeDecorationModifier(List<string> resources, string sortingLayer, float minDelay, float maxDelay, float delay, float chance = 1.0f, Color[] decorationColours = null, bool limitToAngle = true)
	{
		_resources = resources;
		_minDelay = minDelay;
		_maxDelay = maxDelay;
		_delay = delay;
		_chance = chance;
		_sortingLayer = sortingLayer;
		_decorationColours = decorationColours;
		_decorations = new List<GameObject>();
		_limitToAngle = limitToAngle;
	}

	/// <summary>
	/// Raised once for each decoration as its growth tween starts.
	/// </summary>
	public event Action decorationPartAnimationStart;

	public override void Cleanup()
	{
		if (_sequence != null && _sequence.IsActive())
		{
			_sequence.Kill();
		}
		
		_sequence = null;
		
		if (_decorations != null)
		{
			foreach(GameObject decor in _decorations)
			{
				UnityEngine.Object.Destroy(decor);
			}
		}
		
		MaterialUtil.CleanupMaterials(this);
	}
	
	public override void Apply()
	{
		_decorationContainer = ResourceManager.instance.InstantiateByName(_brick.resourceId + "_EDGE_DECORATION_CONTAINER");
		_brick.AddGraphic(_decorationContainer);
		
		_decorationContainer.transform.localPosition = Vector3.zero;
		_decorationContainer.transform.localScale = Vector3.one;
		_decorationContainer.transform.localRotation = Quaternion.identity;
		
		List<GameObject> selectedChildren = new List<GameObject>();
		List<GameObject> rotatedChildren = new List<GameObject>();
		
		int childCount = _decorationContainer.transform.childCount;
		
		for (int i = 0; i < childCount; ++i)
		{
			Transform child = _decorationContainer.transform.GetChild(i);
			
			if (_limitToAngle)
			{
				float angle = child.rotation.eulerAngles.z;
				// Maps angles above 180 to negatives: 350 becomes -10 and is kept, while 270
				// becomes -90 and 90 stays 90, so both are dropped.
				if (angle > 180)
				{
					angle = angle % 360 - 360;
				}
			
				if (angle >= -45 && angle <= 45)
				{
					selectedChildren.Add(child.gameObject);
				}
				else
				{
					rotatedChildren.Add(child.gameObject);
				}
			}
			else
			{
				selectedChildren.Add(child.gameObject);
			}
		}
		
		foreach (GameObject child in rotatedChildren)
		{
			UnityEngine.Object.Destroy(child);
		}
		
		foreach (GameObject child in selectedChildren)
		{
			// A chance of 0.3 decorates roughly three in ten markers.
			if (UnityEngine.Random.Range(0.0f, 1.0f) < _chance)
			{
				int random = UnityEngine.Random.Range(0, _resources.Count);
				_CreateDecorationObject(child, _resources[random]);
			}
		}
		
		// Markers go only after decorations have copied their position and rotation.
		foreach (GameObject child in selectedChildren)
		{
			UnityEngine.Object.Destroy(child);
		}

		_OnComplete();
	}

	public override AbstractBrickModifier Clone()
	{
		return new EdgeDecorationModifier(_resources, _sortingLayer, _minDelay, _maxDelay, _delay, _chance, _decorationColours, _limitToAngle);
	}
	
	private void _CreateDecorationObject(GameObject container, string resourceName)
	{
		GameObject obj = ResourceManager.instance.InstantiateByName(resourceName);
		_brick.AddGraphic(obj);
		
		obj.transform.localPosition = container.transform.localPosition;
		obj.transform.rotation = container.transform.rotation;
		// Zero scale hides the decoration until its sequence grows it.
		obj.transform.localScale = Vector3.zero;
		
		if (_brick.hasGameObject)
		{
			obj.layer = _brick.layer;
		}

		var renderer = obj.GetComponent<Renderer>();
		if (_sortingLayer != null)
		{
			renderer.sortingLayerName = _sortingLayer;
		}
		
		if (_decorationColours != null)
		{
			// Renderer.material yields a per-renderer instance; registering it lets Cleanup
			// release it.
			var mat = renderer.material;
			MaterialUtil.AddMaterial(this, mat);
			mat.color = _decorationColours[UnityEngine.Random.Range(0, _decorationColours.Length)];
		}
		
		// A negative x scale mirrors the decoration, so about half face each way.
		float dir = UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f ? 1 : -1;
		
		// Each decoration gets its own sequence; the OnKill clears the field when it ends.
		_sequence = DOTween.Sequence().OnKill(() => { _sequence = null; } );
		// Start delay is _delay plus a random value in [_minDelay, _maxDelay]: with 0.2, 0 and
		// 0.3, growth begins between 0.2 and 0.5 s, reaches 0.7 in 0.1 s, then springs to 1 over
		// 0.4 s.
		_sequence.Append(obj.transform.DOScale(new Vector3(dir * 0.7f, 0.7f, 1.0f), _LINEAR_TWEEN_TIME).SetEase(Ease.Linear).SetDelay(_delay + UnityEngine.Random.Range(_minDelay, _maxDelay)).OnStart(_HandleDecorationTweenStart));
		_sequence.Append(obj.transform.DOScale(new Vector3(dir * 1.0f, 1.0f, 1.0f), _ELASTIC_TWEEN_TIME).SetEase(Ease.OutElastic));
		
		_decorations.Add(obj);
	}
	
	private void _OnDecorationPartAnimationStart()
	{
		if (decorationPartAnimationStart != null)
		{
			decorationPartAnimationStart();
		}
	}
	
	private void _HandleDecorationTweenStart()
	{
		_OnDecorationPartAnimationStart();
	}
}
