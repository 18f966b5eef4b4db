using UnityEngine;

namespace PuzzleRush
{
    /* RuinsLayerProBack - the far ruins of the pro desert (no clouds: the sky is the storm). */
    public class RuinsLayerProBack : RuinsLayer
    {
        public RuinsLayerProBack(Camera camera, Color startColour, Color endColour, int sortingOrder, string sortingLayer, float parallaxMultiplier)
            : base(camera, startColour, endColour, sortingOrder, sortingLayer, parallaxMultiplier)
        {
        }

        protected override RuinStruct[] _GetRuins()
        {
            return new RuinStruct[]
            {
                new RuinStruct("RUINS_LAYER_BACK_LEFT", 0.0f),
                new RuinStruct("RUINS_LAYER_BACK_RIGHT", 1.0f)
            };
        }
    }
}
