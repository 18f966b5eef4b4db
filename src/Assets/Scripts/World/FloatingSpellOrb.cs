/*
 * Moves a spell orb with 2D physics along a bobbing path. It switches between a strong and a
 * weaker upward force when vertical speed crosses a threshold, pushes slightly right the whole
 * time, and tilts the orb with its vertical speed. Once the orb drifts past local x = 8 it
 * completes.
 */
using UnityEngine;

public class FloatingSpellOrb : SpellOrb
{
    private const float _SPEED = 0.04f;
    private const int _MAX_X_POSITION = 8;
    private const int _MAX_VERTICAL_SPEED = 4;

    private Rigidbody2D _rigidBody;
    private bool _ascending = true;

    public FloatingSpellOrb(GameObject startParent = null) : base(startParent) {}

    protected override void _Init()
    {
        base._Init();
        _rigidBody = _gameObject.GetComponent<Rigidbody2D>();
        // Made non-kinematic so the forces added in FixedUpdate move the body.
        _rigidBody.isKinematic = false;
    }

    public override void FixedUpdate()
    {
        if (_rigidBody != null)
        {
            // Tilt in degrees is twice the vertical speed, so rising at 3 units/s gives a 6° tilt.
            _gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, _rigidBody.velocity.y * 2));

            if (_ascending)
            {
                // The strong push lasts until vertical speed exceeds 4; the weaker push of 10 then
                // lasts until it drops below -4.
                _rigidBody.AddForce(new Vector2(1, 25));
                if (_rigidBody.velocity.y > _MAX_VERTICAL_SPEED)
                {
                    _ascending = false;
                }
            }
            else
            {
                _rigidBody.AddForce(new Vector2(1, 10));
                if (_rigidBody.velocity.y < -_MAX_VERTICAL_SPEED)
                {
                    _ascending = true;
                }
            }
        }

        if (_gameObject.transform.localPosition.x > _MAX_X_POSITION)
        {
            _OnComplete();
        }
    }
}
