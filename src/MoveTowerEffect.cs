/*
 * Raises the camera by using DOTween to move the game model's CAMERA_OFFSET value by moveAmount
 * over duration, while a looping rumble sound plays and a particle prefab spawns near the floor.
 * The effect reports complete as soon as the tween starts and finishes when it ends. Cleanup stops
 * the sound and kills a running tween. The game world, floor factory and game model must be
 * injected before start.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class MoveTowerEffect : AbstractEffect, IFloorFactoryInjectable, IGameModelInjectable, IGameWorldInjectable, IInjectable
{
	private const float _PARTICLE_Y_OFFSET = 3f;

	private GameObject _gameWorldContainer;

	private float _moveAmount;

	private float _duration;

	private float _particleOffset;

	private Tweener _tweener;

	private DataModelFloat _cameraOffsetModel;

	private AudioEffect _rumbleAudio;

	public MoveTowerEffect(float moveAmount, float duration) : base(false, null)
	{
		this._moveAmount = moveAmount;
		this._duration = duration;
	}

	protected override void _Cleanup()
	{
		this._CleanupAudio();
		this._CleanupTweener();
		base._Cleanup();
	}

	private void _CleanupAudio()
	{
		if (this._rumbleAudio != null)
		{
			this._rumbleAudio.Stop();
			this._rumbleAudio.Cleanup();
			this._rumbleAudio = null;
		}
	}

	private void _CleanupTweener()
	{
		if (this._tweener != null && this._tweener.IsActive())
		{
			// Kill(false) stops the tween where it is instead of jumping to its end value.
			this._tweener.Kill(false);
		}
		this._tweener = null;
	}

	public void SetGameWorld(GameObject gameWorldContainer)
	{
		this._gameWorldContainer = gameWorldContainer;
	}

	public void SetFloorFactory(FloorFactory floorFactory)
	{
		// The offset is the negated floor height, and the particle sits 3 above it; for example,
		// height 1.5 gives y = 1.5.
		this._particleOffset = -floorFactory.height;
	}

	public void SetGameModel(GameModel gameModel)
	{
		this._cameraOffsetModel = gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET");
	}

	public override AbstractEffect Clone()
	{
		return new MoveTowerEffect(this._moveAmount, this._duration);
	}

	protected override void _Start()
	{
		this._rumbleAudio = new LocalAudioEffect("SFX_RUMBLE", 1f, 0f, 1f, true, false, true);
		this._rumbleAudio.Start();
		GameObject gameObject = Singleton<ResourceManager>.instance.InstantiateByName("TOWER_MOVE_UP_PARTICLE", new Vector3(0f, this._particleOffset + 3f, 0f), this._gameWorldContainer);
		gameObject.SetLayerRecursively(this._gameWorldContainer.layer, WBTools.LayerType.ANY);
		// The target comes from the value at start, so offset 4 with moveAmount 2 tweens to 6.
		this._tweener = DOTween.To(() => this._cameraOffsetModel.value, delegate(float x)
		{
			this._cameraOffsetModel.value = x;
		}, this._cameraOffsetModel.value + this._moveAmount, this._duration).OnComplete(new TweenCallback(this._HandleMoveCompleted));
		this._OnComplete();
	}

	private void _HandleMoveCompleted()
	{
		this._CleanupAudio();
		this._CleanupTweener();
		this._OnFinish();
	}
}
