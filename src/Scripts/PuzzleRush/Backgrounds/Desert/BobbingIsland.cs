/*
 * Moves an island object endlessly up and down around its starting local y with chained tweens,
 * picking the first direction at random. Each Update passes the material's _BobAmount how far
 * below its start the island sits, relative to its sprite's height.
 */
using UnityEngine;
using DG.Tweening;
using PuzzleRush;

public class BobbingIsland : ICleanup, IUpdatable
{
    private const float _MIN_TIME = 2.5f;
    private const float _MAX_TIME = 4.0f;
    private const float _MAX_DISTANCE = 0.4f;
    private const float _MIN_DISTANCE = 0.2f;

    private GameObject _gameObject;
    private float _originalY;
    private Material _material;
    private SpriteRenderer _renderer;

    private Tweener _bobTween;

    public BobbingIsland(GameObject islandObject)
    {
        _gameObject = islandObject;
        _renderer = _gameObject.GetComponentInChildren<SpriteRenderer>();
        _material = _renderer.material;
        MaterialUtil.AddMaterial(this, _material);
        _originalY = _gameObject.transform.localPosition.y;

        if (Random.Range(0, 2) == 0)
        {
            _BobUp();
        }
        else
        {
            _BobDown();
        }
    }

    public void Cleanup()
    {
        MaterialUtil.CleanupMaterials(this);
        // Killing the tween stops the completion chain from restarting the bob.
        _CleanupBobTween();
    }

    private void _CleanupBobTween()
    {
        if (_bobTween != null && _bobTween.IsActive())
        {
            _bobTween.Kill();
        }

        _bobTween = null;
    }

    public void Update()
    {
        // A start of 0, a current y of -0.3 and a sprite 3 units tall give 0.1; above the start
        // the value is negative.
        float amount = (_originalY - _gameObject.transform.localPosition.y) / (_renderer.bounds.max.y - _renderer.bounds.min.y);
        _material.SetFloat("_BobAmount", amount);
    }

    public void ChangeColour(Color newColour)
    {
        _renderer.color = newColour;
    }

    private void _BobDown()
    {
        _CleanupBobTween();
        // Each bob targets the original y plus or minus 0.2 to 0.4 over 2.5 to 4 seconds. Its
        // completion starts the opposite bob, and since each target is measured from the original
        // y, the motion never drifts.
        _bobTween = _gameObject.transform.DOLocalMoveY(_originalY - Random.Range(_MIN_DISTANCE, _MAX_DISTANCE), Random.Range(_MIN_TIME, _MAX_TIME)).SetEase(Ease.InOutQuad).OnComplete(_BobUp);
    }

    private void _BobUp()
    {
        _CleanupBobTween();
        _bobTween = _gameObject.transform.DOLocalMoveY(_originalY + Random.Range(_MIN_DISTANCE, _MAX_DISTANCE), Random.Range(_MIN_TIME, _MAX_TIME)).SetEase(Ease.InOutQuad).OnComplete(_BobDown);
    }
}
