/*
 * Draws a lightning bolt from the wizard's cast container to a world target. Show instantiates the
 * LIGHTNING prefab under the world container. Each Update re-anchors the bolt at the cast
 * container, so it follows a moving caster while its far end stays on the fixed target. When the
 * prefab raises LIGHTNING_COMPLETE, Hide destroys it and raises hide, then hideComplete.
 */
using System;
using UnityEngine;

public class WizardLightningController : ICleanup, IUpdatable
{
	private const string _LIGHTNING_COMPLETE_EVENT_NAME = "LIGHTNING_COMPLETE";

	public event Action<Vector3> show;
	public event Action hide;
	public event Action hideComplete;

	private GameObject _worldContainer;
	private GameObject _castContainer;

	private GameObject _lightningObject;
	private LightningBehaviour _lightning;

	private GameObject _targetContainer;

	private Vector3 _targetPosition;

	private AnimationEventHandler _animationEventHandler;

	public WizardLightningController(GameObject worldContainer, GameObject castContainer)
	{
		_worldContainer = worldContainer;
		_castContainer = castContainer;
	}

	public void Cleanup()
	{
		if (_animationEventHandler != null)
		{
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}

		if (_lightningObject != null)
		{
			GameObject.Destroy(_lightningObject);
			_lightningObject = null;
		}
	}

	public void Update()
	{
		_UpdateLightning();
	}

	public void Show(Vector3 targetPosition)
	{
		_lightningObject = ResourceManager.instance.InstantiateByName("LIGHTNING", _castContainer.transform.position, _worldContainer);

		_animationEventHandler = _lightningObject.GetComponent<AnimationEventHandler>();
		_animationEventHandler.animationEvent += _HandleAnimationEvent;

		_lightning = _lightningObject.GetComponent<LightningBehaviour>();
		// The bolt takes the world container's layer and draws on the Magic sorting layer.
		WBTools.SetLayerRecursively(_lightningObject, _worldContainer.layer);
		_lightningObject.GetComponent<Renderer>().sortingLayerName = "Magic";

		_lightningObject.name = "Lightning";

		_targetContainer = WBTools.FindChildByName(_lightningObject, "ContainerBrick");

		_targetPosition = targetPosition;
		// Placed once right away, so the bolt is aligned before any Update.
		_UpdateLightning();

		_OnShow(_targetPosition);
	}

	public void Hide()
	{
		if (_animationEventHandler != null)
		{
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}

		if (_lightningObject != null)
		{
			GameObject.Destroy(_lightningObject);
		}

		// Both events fire in the same call, so hideComplete follows hide with no delay.
		_OnHide();
		_OnHideComplete();
	}

	private void _UpdateLightning()
	{
		if (_lightningObject != null)
		{
			Vector3 lightningPosition = _castContainer.transform.position;
			_lightningObject.transform.position = lightningPosition;

			// Example: a target 3 right and 4 up gives a length of 5 and atan2(4, 3) of about
			// 0.927 rad. The factor below turns that into about 53.13 degrees about Z.
			Vector3 diff = _targetPosition - lightningPosition;
			_lightning.length = diff.magnitude;

			float theta = Mathf.Atan2(diff.y, diff.x);
			_lightningObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, theta * 57.29578f));

			// The ContainerBrick child is pinned to the target in world space.
			_targetContainer.transform.position = _targetPosition;
		}
	}

	private void _OnShow(Vector3 targetPosition)
	{
		if (show != null) show(targetPosition);
	}

	private void _OnHide()
	{
		if (hide != null) hide();
	}

	private void _OnHideComplete()
	{
		if (hideComplete != null) hideComplete();
	}

	private void _HandleAnimationEvent(string eventName)
	{
		if (eventName == _LIGHTNING_COMPLETE_EVENT_NAME)
		{
			Hide();
		}
	}
}
