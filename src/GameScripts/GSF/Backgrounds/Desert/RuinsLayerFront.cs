using UnityEngine;

namespace PuzzleRush
{
    /* RuinsLayerFront - the nearest ruins, at the sides of the screen. */
    public class RuinsLayerFront : RuinsLayer
    {
        public RuinsLayerFront(Camera camera, Color startColour, Color endColour, int sortingOrder, string sortingLayer, float parallaxMultiplier)
            : base(camera, startColour, endColour, sortingOrder, sortingLayer, parallaxMultiplier)
        {
        }

        protected override RuinStruct[] _GetRuins()
        {
            return new RuinStruct[]
            {
                new RuinStruct("RUINS_LAYER_FRONT_LEFT", 0.0f),
                new RuinStruct("RUINS_LAYER_FRONT_RIGHT", 1.0f)
            };
        }
    }
}
