/*
 * Fades a trail skin out. The constructor, before the effect is even started, sets every
 * SpriteRenderer under the skin to the start alpha and tweens each one to zero. Only the first
 * tween reports back, so the effect completes and finishes once. Cleanup kills the tweens and
 * destroys the skin.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TrailEffect : AbstractEffect
{
    public const float _START_ALPHA = 0.3746f;

    private const float _TIME = 0.25f;
    private GameObject _skin;

    public TrailEffect(GameObject skin, float startAlpha = _START_ALPHA, float time = _TIME) : base(false, null)
    {
        _skin = skin;

        // If the skin has no SpriteRenderer, no callback is attached and the effect never
        // completes by itself.
        bool callComplete = true;
        List<SpriteRenderer> subSpriteRenderers = WBTools.GetComponentsRecursively<SpriteRenderer>(_skin);

        foreach (SpriteRenderer spriteRenderer in subSpriteRenderers)
        {
            Color color = spriteRenderer.color;
            color.a = startAlpha;
            spriteRenderer.color = color;

            if (callComplete == true)
            {
                spriteRenderer.DOFade(0, time).OnComplete(_HandleFadeComplete);
            }
            else
            {
                spriteRenderer.DOFade(0, time);
            }

            callComplete = false;
        }
    }

    protected override void _Cleanup()
    {
        if (_skin != null)
        {
            List<SpriteRenderer> subSpriteRenderers = WBTools.GetComponentsRecursively<SpriteRenderer>(_skin);

            foreach (SpriteRenderer spriteRenderer in subSpriteRenderers)
            {
                spriteRenderer.DOKill();
            }

            GameObject.Destroy(_skin);
        }
    }

    private void _HandleFadeComplete()
    {
        _CompleteAndFinish();
    }
}
