/*
 * Wraps a sprite-based ghost whose alpha and facing are applied to every SpriteRenderer under its
 * GameObject. On first initialization it pops in with a scale tween. Setting direction flips the
 * sprites horizontally and raises directionChange. The pop-in tween is registered with DoTweenUtil
 * so Cleanup can stop it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Ghost : WorldObject
{
    public event Action<Ghost, int> directionChange;

    private float _alpha = 1f;
    private int _direction = 1;

    public Ghost(GameObject startParent = null) : base(startParent) {}

    public float alpha
    {
        get { return _alpha; }
        set { _SetAlpha(value); }
    }

    public int direction
    {
        get { return _direction; }
        set { _SetDirection(value); }
    }

    protected override void _Init()
    {
        base._Init();

        Animator animator = gameObject.GetComponent<Animator>();
        AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Restarts the current layer-0 state at a random normalized time, so instances do not
        // animate in step.
        animator.Play(animatorStateInfo.fullPathHash, -1, UnityEngine.Random.Range(0, 1f));

        // Reapplies the stored alpha to the renderers now that the GameObject exists.
        alpha = _alpha;

        if (_initialized == false)
        {
            Sequence sequence = DOTween.Sequence();

            // Starts at zero scale and grows to 0.6 after a random delay of up to 0.3 s, then
            // springs to 0.75 with an elastic ease over 0.4 s.
            localScale = Vector3.zero;

            sequence.Append(DOTween.To(() => localScale, x => localScale = x, new Vector3(0.6f, 0.6f, 1), 0.3f).SetDelay(UnityEngine.Random.Range(0, 0.3f)));
            sequence.Append(DOTween.To(() => localScale, x => localScale = x, new Vector3(0.75f, 0.75f, 1), 0.4f).SetEase(Ease.OutElastic));

            DoTweenUtil.AddTween(this, sequence);
        }
    }

    public override void Cleanup()
    {
        DoTweenUtil.CleanupTweens(this);
        base.Cleanup();
    }

    private void _OnDirectionChange()
    {
        if (directionChange != null)
        {
            directionChange(this, direction);
        }
    }

    private void _SetAlpha(float value)
    {
        _alpha = value;
        if (gameObject != null)
        {
            List<SpriteRenderer> mrs = WBTools.GetComponentsRecursively<SpriteRenderer>(gameObject);
            for (int j = 0; j < mrs.Count; j++)
            {
                SpriteRenderer mr = mrs[j];
                Color color = mr.color;
                color.a = _alpha;
                mr.color = color;
            }
        }
    }

    private void _SetDirection(int value)
    {
        _direction = value;
        if (gameObject != null)
        {
            List<SpriteRenderer> mrs = WBTools.GetComponentsRecursively<SpriteRenderer>(gameObject);
            for (int j = 0; j < mrs.Count; j++)
            {
                SpriteRenderer mr = mrs[j];
                // Only -1 flips; any other value, including 0, leaves the sprites unflipped.
                mr.flipX = _direction == -1;
            }
        }

        // Raised on every assignment, even when the value has not changed.
        _OnDirectionChange();
    }
}
