using UnityEngine;

namespace PuzzleRush
{
    /* RuinsLayerMiddle - the ruins between the far ones and the front ones. */
    public class RuinsLayerMiddle : RuinsLayer
    {
        public RuinsLayerMiddle(Camera camera, Color startColour, Color endColour, int sortingOrder, string sortingLayer, float parallaxMultiplier)
            : base(camera, startColour, endColour, sortingOrder, sortingLayer, parallaxMultiplier)
        {
        }

        protected override RuinStruct[] _GetRuins()
        {
            return new RuinStruct[]
            {
                new RuinStruct("RUINS_LAYER_MIDDLE_LEFT", 0.0f),
                new RuinStruct("RUINS_LAYER_MIDDLE_CENTER", 0.5f),
                new RuinStruct("RUINS_LAYER_MIDDLE_RIGHT", 1.0f)
            };
        }
    }
}
