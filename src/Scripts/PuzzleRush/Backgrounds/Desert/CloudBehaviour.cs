using System;
using UnityEngine;

namespace PuzzleRush
{
    /* CloudBehaviour - drifts one cloud to the right; past the right edge of the camera it reports
     * pastMaxX so its layer can put it back at the left edge. */
    public class CloudBehaviour
    {
        public event Action<CloudBehaviour, float> pastMaxX;

        private GameObject _cloud;
        private SpriteRenderer _renderer;
        private float _speed;
        private float _speedMultiplier = 1.0f;
        private float _maxX;

        public CloudBehaviour(GameObject cloud, float speed, float maxX)
        {
            _cloud = cloud;
            _renderer = _cloud.GetComponent<SpriteRenderer>();
            _speed = speed;
            _maxX = maxX;
        }

        public void Update()
        {
            if (_cloud == null)
            {
                return;
            }

            Vector3 position = _cloud.transform.position;
            position.x += _speed * _speedMultiplier * Time.deltaTime;
            _cloud.transform.position = position;

            float width = _GetWidth();
            if (position.x - width * 0.5f > _maxX && pastMaxX != null)
            {
                pastMaxX(this, width);
            }
        }

        public void ChangeColour(Color newColour)
        {
            if (_renderer != null)
            {
                _renderer.color = newColour;
            }
        }

        public void ChangeSpeed(float amount)
        {
            _speedMultiplier = amount;
        }

        public void ResetCloud(float x)
        {
            if (_cloud == null)
            {
                return;
            }

            Vector3 position = _cloud.transform.position;
            position.x = x;
            _cloud.transform.position = position;
        }

        private float _GetWidth()
        {
            return _renderer != null ? _renderer.bounds.size.x : 0.0f;
        }
    }
}
