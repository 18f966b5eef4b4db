using System.Collections.Generic;
using UnityEngine;

namespace PuzzleRush
{
    /* RuinsLayer - desert ruins along the bottom of the screen. Their tint goes from the start colour to the
     * end colour as progress (0..1) rises. Subclasses say which ruins stand where. */
    public abstract class RuinsLayer : BackgroundLayer
    {
        protected struct RuinStruct
        {
            public string resource;
            public float viewportX;

            public RuinStruct(string resourceIn, float viewportXIn)
            {
                resource = resourceIn;
                viewportX = viewportXIn;
            }
        }

        private Color _startColour;
        private Color _endColour;
        private float _progress = -1.0f;
        private List<SpriteRenderer> _renderers = new List<SpriteRenderer>();

        public float progress
        {
            get
            {
                return Mathf.Max(0.0f, _progress);
            }
            set
            {
                _SetProgress(value);
            }
        }

        public RuinsLayer(Camera camera, Color startColour, Color endColour, int sortingOrder, string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
        {
            _startColour = startColour;
            _endColour = endColour;

            foreach (RuinStruct ruin in _GetRuins())
            {
                Vector3 position = camera.ViewportToWorldPoint(new Vector3(ruin.viewportX, 0.0f, 0.0f));
                position.z = 0.0f;

                GameObject ruinObject = Singleton<ResourceManager>.instance.InstantiateByName(ruin.resource, position, null);
                foreach (SpriteRenderer spriteRenderer in ruinObject.GetComponentsInChildren<SpriteRenderer>())
                {
                    spriteRenderer.sortingOrder = sortingOrder;
                    _renderers.Add(spriteRenderer);
                }

                AddGameObject(ruinObject);
            }

            progress = 0.0f;
        }

        protected abstract RuinStruct[] _GetRuins();

        private void _SetProgress(float value)
        {
            value = Mathf.Min(1.0f, Mathf.Max(0.0f, value));
            if (value == _progress)
            {
                return;
            }

            _progress = value;

            Color colour = Color.Lerp(_startColour, _endColour, _progress);
            foreach (SpriteRenderer spriteRenderer in _renderers)
            {
                if (spriteRenderer != null)
                {
                    spriteRenderer.color = colour;
                }
            }
        }
    }
}
