/*
 * Places three RespawnTrailBehaviour strips from the start position given to the constructor to
 * the brick's current local position. Every Update re-aims and stretches them until the 0.5-second
 * lifetime runs out, and then the container is destroyed. Each trail's effectTime is set to that
 * same lifetime, so its fade ends as the container goes away. Cleanup destroys the container
 * early.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// @formatter:off
public class RespawnTrailController : IUpdatable
{
    private float _TRAIL_TIME = 0.5f;
    private GameObject _trailContainer;
    private List<RespawnTrailBehaviour> _trailBehaviours;

    private Vector3 _startPosition;
    private float _time;
    private Brick _currentBrick;

    public RespawnTrailController(Brick currentBrick, Vector3 brickLostPosition, GameObject brickParent)
    {
        _currentBrick = currentBrick;
        _startPosition = brickLostPosition;
        _trailContainer = Singleton<ResourceManager>.instance.InstantiateByName("TRAIL", _startPosition, brickParent);
        WBTools.SetLayerRecursively(_trailContainer, brickParent.layer, WBTools.LayerType.ANY);

        _trailBehaviours = new List<RespawnTrailBehaviour>();
        for (int i = 0; i < 3; i++)
        {
            // The prefab must contain children named Trail1, Trail2 and Trail3, each carrying a
            // RespawnTrailBehaviour.
            _trailBehaviours.Add(WBTools.FindChildByName(_trailContainer, "Trail" + (i + 1)).GetComponent<RespawnTrailBehaviour>());
            _trailBehaviours[i].effectTime = _TRAIL_TIME;
        }

        _time = _TRAIL_TIME;

        // This runs before the trails' Start, so their first mesh and texture scale already use
        // the real distance.
        _UpdateTrail();
    }

    public void Cleanup()
    {
        if (_trailContainer != null)
        {
            UnityEngine.Object.Destroy(_trailContainer);
            _trailContainer = null;
        }
    }

    public void Update()
    {
        _time -= Time.deltaTime;

        if (_time <= 0)
        {
            UnityEngine.Object.Destroy(_trailContainer);
            _trailContainer = null;
        }
        else
        {
            _UpdateTrail();
        }
    }

    private void _UpdateTrail()
    {
        if (_trailContainer != null)
        {
            _trailContainer.transform.localPosition = _startPosition;
            Vector3 offset = _currentBrick.localPosition - _startPosition;

            foreach (RespawnTrailBehaviour behaviour in _trailBehaviours)
            {
                behaviour.length = offset.magnitude;
            }

            // The strips extend along local X, so rotating about Z by atan2 points them at the
            // brick: an offset of (3, 4) gives length 5 and about 53.13 degrees.
            float angle = Mathf.Atan2(offset.y, offset.x);

            _trailContainer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle * Mathf.Rad2Deg));
        }
    }
}
