/*
 * Caps tower height. While enabled, each update finds tower parts above the limit minus the
 * current camera offset. Every brick among them without a laser modifier gets one, raises zapBrick
 * and increments BRICKS_ZAPPED. The check also runs just before each brick spawn through the
 * gameplay controller's preSpawnBrick event. The tower, game controller, game model and gameplay
 * controller must all be injected before the first enabled update.
 */
using System;
using System.Collections.Generic;

public class MaximumHeightGamePlayRule: AbstractGamePlayRule, ITowerInjectable, IGameControllerInjectable, IGameModelInjectable, IGamePlayControllerInjectable
{
    public event Action<Brick> zapBrick;
    /// <summary>
    /// Fixed at construction from targetHeight.
    /// </summary>
    public float maxY{ get; private set; }

    private const float _BRICK_CHECK_MARGIN = 0.5f;
    private Tower _tower;
    private AbstractGameController _gameController;
    private bool _enabled;

    private DataModelInt _bricksZapped;
    private DataModelFloat _cameraOffsetModel;
    private AbstractGamePlayController _gamePlayController;

    public MaximumHeightGamePlayRule(float targetHeight)
    {
        maxY = targetHeight;
    }

    public override void Init()
    {
    }
    
    public override void Cleanup()
    {
        if(_gamePlayController != null)
        {
            _gamePlayController.preSpawnBrick -= _HandlePreBrickSpawn;
        }

        base.Cleanup();
    }

    public override void Enable()
    {
        _enabled = true;
    }

    public override void Disable()
    {
        _enabled = false;
    }
    
    override public void Update()
    {
        if(_enabled)
        {
            // Example: with maxY 10 and a camera offset of 4, parts above 6 are checked, so the
            // threshold falls as the offset grows.
            List<TowerPart> parts = _tower.GetPartsAboveTresshold(maxY - _cameraOffsetModel.value);
            foreach(TowerPart part in parts)
            {
                if(part is Brick)
                {
                    Brick brick = (Brick)part;
                    // This check stops a brick from being zapped and counted again on later
                    // updates.
                    if(!brick.HasModifier<LaserBrickModifier>())
                    {
                        LaserBrickModifier laserBrickModifier = new LaserBrickModifier();
                        _gameController.Inject(laserBrickModifier);
                        brick.ApplyModifier(laserBrickModifier);
                        _OnBrickZap(brick);

                        // Counts one per newly zapped brick.
                        _bricksZapped.value++;
                    }
                }
            }

            // Once the camera offset reaches maxY, BRICKS_ZAPPED rises on every enabled update,
            // not just once.
            if (_cameraOffsetModel.value >= maxY)
            {
                _bricksZapped.value++;
            }
        }
    }

    public void SetGameModel(GameModel gameModel)
    {
        // GetDataModel returns null for a missing id, and Update reads both fields, so both ids
        // must be registered.
        _bricksZapped = gameModel.GetDataModel<DataModelInt>("BRICKS_ZAPPED");
        _cameraOffsetModel = gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET");
    }
    
    public void SetTower(Tower tower)
    {
        // Only the first non-null tower is kept; later calls are ignored.
        if(_tower == null && tower != null)
        {
            _tower = tower;
        }
    }
    
    public void SetGameController(AbstractGameController gameController)
    {
        _gameController = gameController;
    }

    public void SetGamePlayController(AbstractGamePlayController gamePlayController)
    {
        _gamePlayController = gamePlayController;
        // Subscribed here on injection and removed in Cleanup.
        _gamePlayController.preSpawnBrick += _HandlePreBrickSpawn;
    }

    private void _OnBrickZap(Brick brick)
    {
        if(zapBrick != null)
        {
            zapBrick(brick);
        }
    }

    private void _HandlePreBrickSpawn()
    {
        // Runs the same check before a spawn. It does nothing while the rule is disabled.
        Update();
    }
}
