/*
 * Drives one sprite piece that cycles through the palette in LineSpellContainer._COLORS and, once
 * collected, spins and flies toward a target point while shrinking away. The constructor picks a
 * starting palette position from a fractional colour value. Update must be called by an owner
 * every frame: it always advances the colour blend, and after StartAnimation it waits a short
 * delay, then starts a DOTween scale-to-zero tween while steering the object toward the target.
 * moveStart fires when the tween begins, and moveDone fires after it completes and the object is
 * destroyed. Cleanup returns an unfinished object to the pool and kills any running tween.
 */
using UnityEngine;
using DG.Tweening;

public class SpellContainerPiece : ICleanup
{
	private const float	_MIN_COLLECT_ANIM_DELAY = 0.5f;
	private const float _MAX_COLLECT_ANIM_DELAY = 1.75f;
	private const float _COLOUR_CHANGE_TIME = 0.6f;

	private GameObject		_gameObject;
	private SpriteRenderer	_spriteRenderer;
	private bool			_collected;
	private Vector3			_targetPoint;
	private int				_currentColorIndex;
	private int				_nextColorIndex;
	private float			_colorChangeValue;
	private float			_colorChangeSpeed = 1f;
	
	private float	_x;
	private float	_y;
	private bool	_active;
	private float	_collectedDelayTimer;
	private float	_attraction;
	private float	_velocity;
	private Vector3	_randomDirection;
	private int		_rotationDirection;

	private Tweener _tweener;

	public event System.Action<SpellContainerPiece> moveDone;
	public event System.Action<SpellContainerPiece> moveStart;

	public SpellContainerPiece(GameObject gameObject, float colour)
	{
		_gameObject = gameObject;
		_spriteRenderer = WBTools.FindChildByName(_gameObject, "Graphic").GetComponent<SpriteRenderer>();
		// Update overwrites this start colour with the blended colour on every frame while the
		// object exists.
		_spriteRenderer.color = LineSpellContainer._COLORS[0];
		// The integer part of colour picks the current and next palette entries and the fractional
		// part becomes the blend. For example, with a palette of 3, colour 2.4 gives current 2,
		// next 3 (which wraps to 0) and blend 0.4.
		_nextColorIndex = (int)colour + 1;
		_currentColorIndex = (int)colour;
		_colorChangeValue = colour;

		if (_currentColorIndex >= LineSpellContainer._COLORS.Length)
		{
			_currentColorIndex = 0;
		}

		if (_nextColorIndex >= LineSpellContainer._COLORS.Length)
		{
			_nextColorIndex = 0;
		}

		// Strips the integer part so that, for non-negative input, the blend ends up in the range
		// 0 to 1.
		while (_colorChangeValue >= 1f)
		{
			_colorChangeValue -= 1f;
		}
	}

	public float x
	{
		get
		{
			return _x;
		}
		set
		{
			_SetX(value);
		}
	}

	public void Cleanup()
	{
		if (_gameObject != null)
		{
			Singleton<ResourceManager>.instance.ReturnToPool(_gameObject);
			_gameObject = null;
		}

		if (_tweener != null && _tweener.IsActive())
		{
			_tweener.Kill();
		}
		_tweener = null;
	} 

	public void Update()
	{
		if (_collected && _gameObject != null)
		{
			// Spins at 1080 degrees per second, clockwise or anticlockwise depending on the sign
			// picked in StartAnimation.
			_gameObject.transform.Rotate(new Vector3(0f, 0f, _rotationDirection * 1080 * Time.deltaTime));

			// The 0.1 second delay set by StartAnimation runs out once; that frame starts the
			// shrink tween. After that the timer stays at or below zero, so later frames take the
			// steering branch.
			if (_collectedDelayTimer > 0f)
			{
				_collectedDelayTimer -= Time.deltaTime;

				if (_collectedDelayTimer <= 0f)
				{
					_tweener = _gameObject.transform.DOScale(Vector3.zero, 0.9f).SetEase(Ease.InQuart).OnComplete(_HandlePieceMoved)
						.OnKill(() =>
						{
							_tweener = null;
						});

					_OnStartMove();
				}
			}
			else
			{
				Vector3 currentPoint = _gameObject.transform.position;
				Vector3 targetPoint = _targetPoint;
				Vector3 direction = targetPoint - currentPoint;
				Vector3 normalized = direction;
				normalized.Normalize();
				// Bends the random launch direction toward the target. _attraction closes 30% of
				// its remaining gap to 1 each frame (0, 0.3, 0.51, 0.657...), so the path curves
				// in quickly.
				Vector3 slerp = Vector3.Slerp(_randomDirection, normalized, _attraction);
				_attraction += (1f - _attraction) * 0.3f;

				float amount = _velocity * Time.deltaTime;
				// The step length is velocity times deltaTime. Scaling by a vector whose z is 0
				// also zeroes the step's z component.
				slerp.Scale(new Vector3(amount, amount));

				// Shortens a step that would overshoot so that it lands exactly on the target.
				if (slerp.sqrMagnitude > direction.sqrMagnitude)
				{
					float amount2 = direction.magnitude / slerp.magnitude;
					slerp.Scale(new Vector3(amount2, amount2));
				}

				currentPoint += slerp;
				_gameObject.transform.position = currentPoint;
			}
		}

		// The colour cycles whether or not the piece is collected, at 1 palette step per second
		// normally and 50 after StartAnimation.
		_colorChangeValue += Time.deltaTime * _colorChangeSpeed;

		if (_colorChangeValue >= 1f)
		{
			// A long frame can pass several entries. For example, a value of 2.3 advances both
			// indices by 2 and leaves a blend of 0.3, and the while loops wrap the indices back
			// into the palette.
			int colorDiff = (int)Mathf.Floor(_colorChangeValue);
			_colorChangeValue -= colorDiff;
			_currentColorIndex += colorDiff;
			_nextColorIndex += colorDiff;

			while (_currentColorIndex >= LineSpellContainer._COLORS.Length)
			{
				_currentColorIndex -= LineSpellContainer._COLORS.Length;
			}

			while (_nextColorIndex >= LineSpellContainer._COLORS.Length)
			{
				_nextColorIndex -= LineSpellContainer._COLORS.Length;
			}
		}

		// The object is null after Cleanup or after the tween finishes, so the colour is only
		// applied while it still exists.
		if (_gameObject != null)
		{
			_spriteRenderer.color = Color.Lerp(LineSpellContainer._COLORS[_currentColorIndex], LineSpellContainer._COLORS[_nextColorIndex], _colorChangeValue);
		}
	}

	public void StartAnimation(Vector3 collisionPoint, Vector3 targetPoint)
	{	
		_targetPoint = targetPoint;
		// The tween is not started here; Update starts it once this 0.1 second delay elapses.
		_collectedDelayTimer = 0.1f;
		_colorChangeSpeed = 50f;

		_collected = true;
		_velocity = Random.Range(30f, 40f);
		float spread = 0.3f;
		// The launch direction is a random offset in a ±0.3 box, normalized to unit length.
		_randomDirection = new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), 0f);
		_randomDirection.Normalize();
		_rotationDirection = Random.Range(0, 2) == 0 ? -1 : 1;
	}

	private void _OnMoveDone()
	{
		if (moveDone != null)
		{
			moveDone(this);
		}
	}

	private void _OnStartMove()
	{
		if (moveStart != null)
		{
			moveStart(this);
		}
	}

	private void _HandlePieceMoved()
	{
		if (_gameObject != null)
		{
			// The object is destroyed before moveDone fires, so listeners see _gameObject already
			// set to null.
			Object.Destroy(_gameObject);
			_gameObject = null;
		}

		_OnMoveDone();
	}

	private void _SetX(float value)
	{
		_x = value;
		// Writes only the local x of the game object, keeping its y and z.
		Vector3 localPosition = _gameObject.transform.localPosition;
		localPosition.x = _x;
		_gameObject.transform.localPosition = localPosition;
	}
}
