/*
 * Uses the FINISH_LINE_SINGLE resource and keeps the line hidden until AnimateIn. AnimateIn shows
 * the line and, unless instant, plays a spawn sound and a particle poof at each direct child.
 */
using UnityEngine;

using PuzzleRush;

public class FinishLineLayerSingle : FinishLineLayer
{
    public FinishLineLayerSingle(string sortingLayer, Camera backgroundCamera, float parallaxMultiplier) : base(sortingLayer, backgroundCamera, parallaxMultiplier)
    {
        _finishLineObject.SetActive(false);
    }

    public void AnimateIn(bool instant = false)
    {
        _finishLineObject.SetActive(true);

        if (!instant)
        {
            MonoBehaviourSingleton<AudioManager>.instance.PlaySfx("SFX_BRICK_SPAWN");
            for (int i = 0; i < _finishLineObject.transform.childCount; i++)
            {
                var child = _finishLineObject.transform.GetChild(i).gameObject;
                GameObject particles        = Singleton<ResourceManager>.instance.InstantiateByName("BRICK_SPAWN_POOF_SMALL");
                // The particles go under the finish line's parent and take its layer, so the same
                // camera renders them; this class keeps no reference to them.
                particles.transform.SetParent(_finishLineObject.transform.parent);
                particles.transform.position = child.transform.position;
                WBTools.SetLayerRecursively(particles, _finishLineObject.layer, WBTools.LayerType.ANY);
            }
        }
    }

    public override void SetGameModel(GameModel gameModel)
    {
        // The base call starts height tracking and shows the line; hiding it again leaves showing
        // it to AnimateIn.
        base.SetGameModel(gameModel);
        _finishLineObject.SetActive(false);
    }

    protected override string _GetResource()
    {
        return "FINISH_LINE_SINGLE";
    }
}
