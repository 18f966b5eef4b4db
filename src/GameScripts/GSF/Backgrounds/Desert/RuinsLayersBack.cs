using UnityEngine;

namespace PuzzleRush
{
    /* RuinsLayersBack - the far ruins and the clouds behind them. */
    public class RuinsLayersBack : RuinsLayer
    {
        public RuinsLayersBack(Camera camera, Color startColour, Color endColour, int sortingOrder, string sortingLayer, float parallaxMultiplier)
            : base(camera, startColour, endColour, sortingOrder, sortingLayer, parallaxMultiplier)
        {
        }

        protected override RuinStruct[] _GetRuins()
        {
            return new RuinStruct[]
            {
                new RuinStruct("RUINS_LAYER_CLOUD_BACK_LEFT", 0.0f),
                new RuinStruct("RUINS_LAYER_CLOUD_BACK_RIGHT", 1.0f),
                new RuinStruct("RUINS_LAYER_BACK_LEFT", 0.0f),
                new RuinStruct("RUINS_LAYER_BACK_RIGHT", 1.0f)
            };
        }
    }
}
