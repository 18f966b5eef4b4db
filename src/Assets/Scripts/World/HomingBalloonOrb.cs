/*
 * Floats an orb upward at a fixed rate while easing its x toward the assigned brick. Once it nears
 * the height where the gameplay controller spawns bricks, it is removed with a shrink tween. It
 * pops in from near-zero scale, and it only wobbles and checks the removal height after that tween
 * completes. SetGamePlayController subscribes to spawnBrick to keep the height current, and
 * Cleanup unsubscribes and kills the tweens.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HomingBalloonOrb : AbstractFlyingObject, IGamePlayControllerInjectable
{
    private const float _UPWARD_SPEED = 2.5f;
    private const float _LERP_FACTOR= 1f;
    private const float _SPAWN_MARGIN = 8f;
    private const float _WOBBLE_SCALE_MULTIPLIER = 0.05f;

    public Brick brick;

    private AbstractGamePlayController _gamePlayController;
    private ZoomableCamera _zoomableCamera;
    private Tower _tower;
    private bool _active;
    private float _brickSpawnHeight;

    public HomingBalloonOrb(GameObject startParent) : base(startParent)
    {
        // MaxValue keeps the removal check from firing until SetGamePlayController supplies a real
        // height.
        _brickSpawnHeight = float.MaxValue;
    }

    protected override void _Init()
    {
        base._Init();

        _triggerTags = new List<string>() { "currentBrick" };

        if (!_initialized)
        {
            localScale = new Vector3(0.0001f, 0.0001f);
            DoTweenUtil.AddTween(this, DOTween.To(() => localScale, x => localScale = x, new Vector3(1, 1, 1), 0.5f)
                .SetEase(Ease.OutElastic)
                .OnComplete(_HandleSpawnComplete));
        }
    }

    public override void Cleanup()
    {
        if (_gamePlayController != null)
        {
            _gamePlayController.spawnBrick -= _HandleBrickSpawned;
        }

        DoTweenUtil.CleanupTweens(this);
        base.Cleanup();
    }

    public override void Update()
    {
        base.Update();

        if (hasGameObject)
        {
            // brick must be assigned before the first Update that has a GameObject.
            Vector3 pos = brick.localPosition;
            Vector3 localPos = localPosition;

            localPos.y += Time.deltaTime * _UPWARD_SPEED;

            localPos.x = pos.x;
            // Covers deltaTime times the gap each frame, so at 60 fps about 1/60 of the remaining
            // horizontal distance.
            localPos.x = Mathf.Lerp(localPosition.x, localPos.x, Time.deltaTime * _LERP_FACTOR);

            localPosition = localPos;

            if (_active)
            {
                float sin1 = Mathf.Sin(Time.time * 10) + 1;
                float sin2 = Mathf.Sin(Time.time * 5) + 1;
                // Each axis oscillates between 1 and 1.1, since sin + 1 spans 0 to 2 and is
                // multiplied by 0.05.
                localScale = new Vector3(1 + sin1 * _WOBBLE_SCALE_MULTIPLIER, 1 + sin2 * _WOBBLE_SCALE_MULTIPLIER, 1);

                // With a spawn height of 20, for example, removal starts once y reaches 12.
                if (localPos.y >= _brickSpawnHeight - _SPAWN_MARGIN)
                {
                    _Remove();
                }
            }
        }
    }

    public void SetGamePlayController(AbstractGamePlayController gamePlayController)
    {
        _gamePlayController = gamePlayController;
        _gamePlayController.spawnBrick += _HandleBrickSpawned;
        _brickSpawnHeight = _gamePlayController.GetBrickSpawnHeight();
    }

    private void _Remove()
    {
        if (_active)
        {
            // Clearing _active first means the shrink tween is started only once, and the wobble
            // and height check stop.
            _active = false;

            DoTweenUtil.AddTween(this, DOTween.To(() => localScale, x => localScale = x, new Vector3(0.001f, 0.001f, 0.001f), 0.5f)
                .SetEase(Ease.InBack)
                .OnComplete(_OnComplete));
        }
    }

    private void _HandleBrickSpawned(Brick brick)
    {
        _brickSpawnHeight = _gamePlayController.GetBrickSpawnHeight();
    }

    private void _HandleSpawnComplete()
    {
        _active = true;
    }
}
