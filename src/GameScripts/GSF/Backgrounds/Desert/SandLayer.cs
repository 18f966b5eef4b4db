using UnityEngine;

namespace PuzzleRush
{
    /* SandLayer - a strip of sand dunes along the bottom of the screen, as wide as the camera view. */
    public class SandLayer : BackgroundLayer
    {
        private GameObject _sand;

        public SandLayer(string resource, Camera camera, string sortingLayer, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier)
        {
            Vector3 bottomLeft = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
            Vector3 bottomRight = camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.0f));

            _sand = Singleton<ResourceManager>.instance.InstantiateByName(resource, new Vector3(0.0f, bottomLeft.y, 0.0f), null);
            _sand.transform.localScale = new Vector3(bottomRight.x - bottomLeft.x, 1.0f, 1.0f);
            AddGameObject(_sand);
        }
    }
}
