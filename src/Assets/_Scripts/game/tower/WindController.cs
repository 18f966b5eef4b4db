using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pushes bricks sideways using horizontal raycasts in bands below the tower top.
/// </summary>
public class WindController : IFixedUpdatable
{
    public float phase;

    private const float _BASE_WIND_STRENGTH = 0.8f;
    private const float _LERP_FACTOR = 0.2f;
    private const int _STEPS = 10;
    private const float _STEP_SIZE = 1f;
    private const float _FORCE_DECREASE = 0.02f;
    private const float _PHASE_DURATION = 5f;
    private const float _Y_OFFSET = 0.5f;
    private const int _X_OFFSET = 10;
    private const float _WIND_INCREASE_HEIGHT = 4f;

    private GameObject _container;
    private Tower _tower;
    private readonly float _windStrengthMax;
    private readonly float _windStrengthMin;

    private float _currentY;
    private float _targetY;

    struct WindStep
    {
        public WindStep(float yIn, float forceIn) {
            y = yIn;
            force = forceIn;
        }

        public float y;
        public float force;
    }

    public WindController(GameObject container, Tower tower, float windStrengthMax, float windStrengthMin)
    {
        _container = container;
        _tower = tower;
        _windStrengthMax = windStrengthMax;
        _windStrengthMin = windStrengthMin;

        _currentY = _tower.height;
        _targetY = _currentY;
    }

    public void FixedUpdate()
    {
        // Oscillates between min and max strength with a 5 s period. sin = 1 gives max, sin = -1
        // gives min.
        phase = ((Mathf.Sin((Time.time / _PHASE_DURATION) * Mathf.PI * 2) + 1) / 2) * (_windStrengthMax - _windStrengthMin) + _windStrengthMin;


        float amplitude = phase * _BASE_WIND_STRENGTH;
        // Zero amplitude skips all raycasts for this step.
        if (amplitude == 0) {
            return;
        }

        RaycastHit2D hit;
        float towerX = _container.transform.position.x;
        
        _targetY = _tower.height;
        // Ten bands start 0.5 below the tower height, 1 unit apart. Each band is 2% weaker, so the
        // tenth has amplitude × 0.98^9 ≈ 0.834 × amplitude.
        _currentY = _targetY - _Y_OFFSET;
        
        List<WindStep> windSteps = new List<WindStep>();
        float force = amplitude;
        for (int i = 0; i < _STEPS; i++) {
            windSteps.Add(new WindStep(_currentY - i * _STEP_SIZE, force));
            force *= 1 - _FORCE_DECREASE;
        }

        int amountOfSteps = windSteps.Count;
        for (int i = 0; i < amountOfSteps; i++) {
            WindStep step = windSteps[i];
            // The sign of the force picks the side. A positive force casts rightward, 20 units
            // from 10 left of the tower.
            int angle = (step.force < 0) ? -1 : 1;
            Vector2 origin = new Vector3(towerX - angle * _X_OFFSET, step.y);
            hit = Physics2D.Raycast(origin, (angle == -1) ? Vector2.left : Vector2.right, 20);
            if (hit.collider != null) {
                TowerPart part = TowerPartColliderManager.GetTowerPart(hit.collider);
                if (part is Brick) {
                    Brick brick = (Brick)part;
                    // The brick tagged "currentBrick" and bricks with a bubble modifier are not
                    // pushed.
                    if (brick.tag != "currentBrick" && !brick.HasModifier<BubbleBrickModifier>()) {
                        brick.AddForceAtPosition(new Vector2(step.force, 0), hit.point, ForceMode2D.Force);
                    }
                }
            }
        }
    }
}
