/*
 * Puzzle wizard HUD. Its dependencies come through the injection setters: game world, background
 * layer, background camera, and the tower camera's minBottom as floor offset. These must be set
 * before Init, which builds the puzzle bricks view and a beam lane overlay from them. Update
 * refreshes the bricks view and stretches the beam to the background camera's visible height,
 * following the camera's y. Show reveals the bricks view and widens the beam to 0.5, instantly or
 * tweened over one second; DoTweenUtil cleans the tween in Cleanup.
 */
using DG.Tweening;
using UnityEngine;

public class PuzzleWizardHUD : AbstractWizardHUD, IBackgroundLayerInjectable, IGameWorldInjectable, ITowerBackgroundCameraInjectable, ITowerCameraInjectable
{
	/// <summary>
	/// World x position where the beam lane overlay is placed.
	/// </summary>
	private const float _BEAM_LANE_X = 11;

	private WizardPuzzleBricksView _bricksView;
    private IBrickPicker _brickPicker;
	private GameModel _gameModel;

	private GameObject _gameWorld;
	private Camera _camera;
	private int _backgroundLayer;
	private float _floorOffset;
	private GameObject _beam;

	
	public PuzzleWizardHUD(IBrickPicker brickPicker, GameModel gameModel)
	{
		_gameModel = gameModel;
		_brickPicker = brickPicker;
	}

	
	public override void Init()
	{
		_bricksView = new WizardPuzzleBricksView(_gameWorld, _brickPicker, _gameModel.GetDataModel<DataModelInt>("BRICK_LEFT"), _floorOffset);

		_beam = Singleton<ResourceManager>.instance.InstantiateByName("BEAM_LANE_OVERLAY_1", new Vector3(_BEAM_LANE_X, 0, 0), _gameWorld);
		// Starting at zero scale keeps the beam invisible until Show widens it and Update sets its
		// height.
		_beam.transform.localScale = Vector3.zero;
		WBTools.SetLayerRecursively(_beam, _backgroundLayer);
		
		Update();
	}

    public override void Cleanup()
    {
        DoTweenUtil.CleanupTweens(this);
        base.Cleanup();
    }

    public override void Update()
	{
		if (_bricksView != null)
		{
			_bricksView.Update();
		}
		
		// keep the beam size up to date with camera changes
		if (_beam != null && _camera != null)
		{
			Vector3 bottom = _camera.ViewportToWorldPoint(new Vector3(0, 0));
			Vector3 top = _camera.ViewportToWorldPoint(new Vector3(1, 1));

			Vector3 newScale = _beam.transform.localScale;
			// Height follows the camera's visible world height scaled by 26/32. A visible height
			// of 32 gives a y scale of 26.
			newScale.y = (top.y - bottom.y) * 26f / 32;
			_beam.transform.localScale = newScale;

			Vector3 newPosition = _beam.transform.position;
			// Tracking the camera's y keeps the beam centred vertically on the view as the camera
			// moves.
			newPosition.y = _camera.transform.position.y;
			_beam.transform.position = newPosition;
		}
	}

	public override void Show(bool instant)
	{
		// Needs Init to have run, since _bricksView and _beam are created there.
		_bricksView.Show(instant);

		if(!instant)
		{
			// grow lane beam
			DoTweenUtil.AddTween(this, _beam.transform.DOScaleX(0.5f, 1f));
		}
		else
		{
			var newScale = _beam.transform.localScale;
    		newScale.x = 0.5f;
    		_beam.transform.localScale = newScale;
		}
	}

	#region Interface: ITowerBackgroundCameraInjectable

	public void SetTowerBackgroundCamera(MirrorCamera camera)
	{
		_camera = camera.camera;
	}

	#endregion


	#region Interface: IBackgroundLayerInjectable

	public void SetBackgroundLayer(int backgroundLayer)
	{
		_backgroundLayer = backgroundLayer;
	}

	#endregion

	#region Interface: IGameWorldInjectable
	
	public void SetGameWorld(GameObject gameWorld)
	{
		_gameWorld = gameWorld;
	}

	#endregion

	#region Interface: ITowerCameraInjectable
	
	public void SetTowerCamera(AbstractTowerCamera towerCamera)
	{
		// Only the camera's minBottom is kept; Init passes it to the bricks view as the floor
		// offset.
		_floorOffset = towerCamera.minBottom;
	}

	#endregion
}
