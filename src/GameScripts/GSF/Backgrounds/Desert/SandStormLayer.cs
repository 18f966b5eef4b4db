using System.Collections.Generic;
using UnityEngine;

namespace PuzzleRush
{
    /* SandStormLayer - tinted sand blowing across the screen: the storm texture scrolls sideways. */
    public class SandStormLayer : BackgroundLayer
    {
        private const float _SCROLL_SPEED = 0.15f; // texture widths per second

        private GameObject _sandStorm;
        private List<Material> _materials = new List<Material>();
        private float _scroll;

        public SandStormLayer(string resource, Color colour, Camera camera, string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
        {
            Vector3 bottomLeft = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
            Vector3 bottomRight = camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.0f));

            _sandStorm = Singleton<ResourceManager>.instance.InstantiateByName(resource, new Vector3(0.0f, bottomLeft.y, 0.0f), null);
            _sandStorm.transform.localScale = new Vector3(bottomRight.x - bottomLeft.x, 1.0f, 1.0f);

            foreach (SpriteRenderer spriteRenderer in _sandStorm.GetComponentsInChildren<SpriteRenderer>())
            {
                spriteRenderer.color = colour;

                Material material = spriteRenderer.material;
                if (material != null)
                {
                    MaterialUtil.AddMaterial(this, material);
                    _materials.Add(material);
                }
            }

            AddGameObject(_sandStorm);
        }

        public override void Cleanup()
        {
            MaterialUtil.CleanupMaterials(this);
            base.Cleanup();
        }

        public override void Update()
        {
            base.Update();

            _scroll += _SCROLL_SPEED * Time.deltaTime;
            if (_scroll >= 1.0f)
            {
                _scroll -= 1.0f;
            }
            foreach (Material material in _materials)
            {
                material.mainTextureOffset = new Vector2(_scroll, 0.0f);
            }
        }
    }
}
