/*
 * Spawns a homing balloon orb above the tower and holds back its child effects until the orb
 * triggers. _Start reads the brick and tower part from the effect pipe, places the orb over the
 * part's x two units above the tower's height, and reports complete right away. A trigger shows a
 * poof and starts the child effects through the base class, and the orb's own completion marks
 * this effect finished. Bricks spawned in the meantime are handed to the orb.
 */
using UnityEngine;

public class SpawnBalloonOrbEffect : CompoundAndEffect, IEffectPipeInjectable, IForegroundLayerInjectable, IGameControllerInjectable, IGamePlayControllerInjectable, IGameWorldInjectable, IInjectable, ITowerInjectable, IFixedUpdatable, IUpdatable 
{
    private Tower _tower;
    private GameObject _gameWorld;
    private int _foregroundLayer;
    private Brick _brick;
    protected EffectPipe _effectPipe;
    private AbstractGamePlayController _gamePlayController;
    private AbstractGameController _gameController;
    private string _spellName;
    private HomingBalloonOrb _orb;


    public SpawnBalloonOrbEffect(AbstractEffect[] effectsIn, string spellNameIn, bool instantIn = false, string targetIn = null) : base(effectsIn, instantIn, targetIn, true)
    {
        _spellName = spellNameIn;
    }

    protected override void _Cleanup()
    {
        base._Cleanup();

        _CleanupOrb();

        if (_gamePlayController != null)
        {
            _gamePlayController.spawnBrick -= _HandleBrickSpawned;
        }
    }

    private void _CleanupOrb()
    {
        if (_orb != null)
        {
            _orb.complete -= _HandleOrbCompleted;
            _orb.trigger -= _HandleOrbTrigger;
            _orb.Cleanup();
            _orb = null;
        }
    }

    public void SetGameWorld(GameObject gameWorld)
    {
        _gameWorld = gameWorld;
    }

    public void SetForegroundLayer(int foregroundLayer)
    {
        _foregroundLayer = foregroundLayer;
    }

    public void SetEffectPipe(EffectPipe effectPipe)
    {
        _effectPipe = effectPipe;
    }

    public void SetGamePlayController(AbstractGamePlayController gamePlayController)
    {
        _gamePlayController = gamePlayController;
        // Because this subscribes to the controller, Cleanup must run to remove the handler.
        _gamePlayController.spawnBrick += _HandleBrickSpawned;
    }

    public void SetTower(Tower tower)
    {
        _tower = tower;
    }

    public void SetGameController(AbstractGameController gameController)
    {
        _gameController = gameController;
    }

    public override AbstractEffect Clone()
    {
        return new SpawnBalloonOrbEffect(_GetClonedEffects(), _spellName, instant, target);
    }

    protected override void _Start()
    {
        _brick = _effectPipe.GetObject<Brick>(EffectPipe.BRICK);

        // Both BRICK and TOWER_PART must be in the pipe; a null part throws on the next line.
        TowerPart part = _effectPipe.GetObject<TowerPart>(EffectPipe.TOWER_PART);

        // Tower-local coordinates are converted to world space through the game world's transform.
        Vector3 position = _gameWorld.transform.TransformPoint(new Vector3(part.localPosition.x, _tower.height + 2));

        _orb = new HomingBalloonOrb(_gameWorld);
        _gameController.RequestWorldObject(_orb, "BALLOON_ORB", position, _foregroundLayer, -2);
        _orb.complete += _HandleOrbCompleted;
        _orb.trigger += _HandleOrbTrigger;
        _orb.brick = _brick;
        _orb.SetGamePlayController(_gamePlayController);

        // The EffectQueue advances on complete, while the runner keeps ticking this effect until
        // it finishes.
        _OnComplete();
    }

    protected override void _Update()
    {
        if (_orb != null)
        {
            _orb.Update();
        }
    }

    protected override void _FixedUpdate()
    {
        if (_orb != null)
        {
            _orb.FixedUpdate();
        }
    }

    private void _ApplyEffect()
    {
        // The poof needs the orb, so the trigger handler calls _ApplyEffect before _CleanupOrb.
        _orb.ShowEffect("BRICK_SPAWN_POOF", false);
        base._Start();
    }

    private void _HandleOrbCompleted(AbstractFlyingObject orb)
    {
        _CleanupOrb();
        _OnFinish();
    }

    private void _HandleOrbTrigger(AbstractFlyingObject orb)
    {
        _ApplyEffect();
        // Releasing the orb also unsubscribes from its complete event.
        _CleanupOrb();
    }

    private void _HandleBrickSpawned(Brick brick)
    {
        // Stored so that the orb is given the most recently spawned brick.
        _brick = brick;

        if (_orb != null)
        {
            _orb.brick = _brick;
        }
    }
}
