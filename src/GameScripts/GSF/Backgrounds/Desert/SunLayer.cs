using UnityEngine;

namespace PuzzleRush
{
    /* SunLayer - the desert sun above the horizon. */
    public class SunLayer : BackgroundLayer
    {
        private const float _SUN_Y = 9.0f;

        private GameObject _sun;

        public SunLayer(Camera camera, string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
        {
            _sun = Singleton<ResourceManager>.instance.InstantiateByName("DESERT_SUN", Vector3.zero, null);
            _sun.transform.localPosition = new Vector3(0.0f, _SUN_Y, 0.0f);
            AddGameObject(_sun);
        }
    }
}
