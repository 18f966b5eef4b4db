/*
 * Places a lane overlay for the casting wizard in the game world and stretches and centres it to
 * the tower background camera every frame. _Start creates the overlay and completes straight away.
 * When the last dependee completes, _Stop triggers the overlay's moveOut animation. The
 * outComplete animation event then destroys the overlay and finishes the effect. If teardown comes
 * before that, _Cleanup destroys the overlay itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class WizardBeamLaneEffect : AbstractEffect, IDependentEffect, IBackgroundLayerInjectable, ICastingGameControllerInjectable, IGameWorldInjectable, IInjectable, ITowerBackgroundCameraInjectable, IWorldIdInjectable, IUpdatable
{
	public WizardBeamLaneEffect () : base (false, null)
	{
		dependeeEffects = new List<AbstractEffect>();
	}

	public List<AbstractEffect> dependeeEffects { get; private set; }
	protected override void _Cleanup ()
	{
		foreach (AbstractEffect dependeeEffect in dependeeEffects) {
			dependeeEffect.complete -= _HandleComplete;
		}

		// Destroys the overlay only when the out-animation path has not already done so.
		if(_started && !_finished) {
			GameObject.Destroy(_laneOverlay);
		}

		if(_animationEventHandler != null) {
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
		}
	}
	public void Update ()
	{
		if(_laneOverlayRenderer == null) {
			_laneOverlayRenderer = _laneOverlay.GetComponentInChildren<SpriteRenderer>();
		}

		if (_laneOverlay != null && _laneOverlayRenderer != null) {
			// The visible height is twice the orthographic size. The overlay's y scale is 26/32 of
			// that height, so an orthographic size of 16 gives a height of 32 and a y scale of 26.
			float size = _backgroundCamera.orthographicSize * 2;

			Vector3 scale = _laneOverlay.transform.localScale;
			scale.y = size * 26 / 32;
			_laneOverlay.transform.localScale = scale;

			Vector3 position = _laneOverlay.transform.position;
			// Follows the camera vertically, so the overlay stays centred as the view scrolls.
			position.y = _backgroundCamera.transform.position.y;

			_laneOverlay.transform.position = position;
		}

	}
	public void SetWorldId (int worldID)
	{
		_worldId = worldID;
	}
	public void AddDependeeEffect (AbstractEffect effect)
	{
		dependeeEffects.Add (effect);
		effect.complete += _HandleComplete;
	}
	public void SetGameWorld (GameObject gameObject)
	{
		_gameWorld = gameObject;
	}
	public void SetCastingGameController (AbstractGameController gameController)
	{
		_wizardId = gameController.wizardId;
	}
	public void SetBackgroundLayer (int backgroundLayer)
	{
		_backgroundLayer = backgroundLayer;
	}
	public void SetTowerBackgroundCamera (MirrorCamera camera)
	{
		_backgroundCamera = camera.camera;
	}
	public override AbstractEffect Clone ()
	{
		return new WizardBeamLaneEffect ();
	}
	protected override void _Start ()
	{
		if (_gameWorld != null) {
			// The overlay is chosen per world; world 3, for example, uses BEAM_LANE_OVERLAY_3. It
			// starts at y -50 with the wizard id as its z, so each wizard's overlay sits at its
			// own depth.
			_laneOverlay = Singleton<ResourceManager>.instance.InstantiateByName("BEAM_LANE_OVERLAY_" + _worldId, new Vector3(0, -50, _wizardId), _gameWorld);
			_laneOverlay.transform.localScale = Vector3.one;

			_animationEventHandler = _laneOverlay.GetComponent<AnimationEventHandler>();
	
			WBTools.SetLayerRecursively (_laneOverlay, _backgroundLayer);
		}

		// Completes even without a game world, so dependent effects can proceed while the overlay
		// stays until the dependees complete.
		_OnComplete ();
	}
	private void _Stop ()
	{
		AnimationEventHandler animationEventHandler = _laneOverlay.GetComponent<AnimationEventHandler>();
		// The animation handler is hooked only here, so outComplete events raised before the stop
		// are ignored.
		_animationEventHandler.animationEvent += _HandleAnimationEvent;

		Animator animator = _laneOverlay.GetComponent<Animator>(); 
		animator.SetTrigger("moveOut");
	}
	private void _HandleAnimationEvent (string id)
	{
		if(id == "outComplete") {
			_animationEventHandler.animationEvent -= _HandleAnimationEvent;
			GameObject.Destroy(_laneOverlay);
			_OnFinish ();
		}
	}
	private void _HandleComplete (AbstractEffect effect)
	{
		dependeeEffects.Remove (effect);
		effect.complete -= _HandleComplete;
		
		if (dependeeEffects.Count == 0) {
			_Stop();
		}
	}
	private GameObject _gameWorld;
	private GameObject _beamObject;
	private GameObject _laneOverlay;
	private SpriteRenderer _laneOverlayRenderer;
	private Camera _backgroundCamera;
	private AnimationEventHandler _animationEventHandler;
	private int _wizardId;
	private int _worldId;
	private int _backgroundLayer;
}
