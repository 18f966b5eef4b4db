using UnityEngine;

/// <summary>
/// A wizard in the world. It owns its animation, movement, beam and lightning controllers and an
/// effect runner whose effects get the user injected.
/// </summary>
public class AbstractWizard : WorldObject, IInjectable, IInjector, IUserInjectable
{
    private const float _WIZARD_APPEAR_POOF_VERT_OFFSET = 2;
    private const int _WIZARD_APPEAR_POOF_RENDER_ORDER = 20;

    public WizardHUD wizardHUD;

    public int id { get; private set; }
    public bool winner { get; protected set; }
    public WizardAnimationController animationController { get; private set; }
    public AbstractWizardMovementController movementController { get; protected set; }
    public WizardBeamController beamController { get; private set; }
    public WizardLightningController lightningController { get; private set; }

    public Vector3 spellCastContainerPosition
    {
        get {
            return _spellCastContainer != null ? _spellCastContainer.transform.position : Vector3.zero;
        }
    }

    private GameObject _wizardContainer;
    private int _backgroundLayer;
    protected IUser _user;
    protected GameObject _spellCastContainer;
    protected bool _active;
    protected EffectRunner _effectRunner;

    public bool active = true;

    private int _updateNumber;

    public AbstractWizard(int idIn, int backgroundLayer, GameObject wizardContainer) : base(wizardContainer)
    {
        id = idIn;
        _wizardContainer = wizardContainer;
        _backgroundLayer = backgroundLayer;
        _effectRunner = new EffectRunner();
        // The user is injected into every effect before it starts.
        _effectRunner.preStart += _HandleEffectPreStart;

        animationController = new WizardAnimationController();
    }
    
    protected override void _Init()
    {
        base._Init();

        _gameObject.name = "WizardContainer";

        // This is null if the path is missing, and spellCastContainerPosition then returns zero.
        _spellCastContainer = WBTools.FindChildByName(_gameObject, "WizardObject/Wizard/ArmBack/SpellCastContainer");

        _active = true;
        animationController.SetAnimator(WBTools.FindChildByName(_gameObject, "WizardObject/Wizard").GetComponent<Animator>());
        animationController.died += _HandleWizardDied;

        // _Init can run again, so existing controllers are cleaned before being replaced.
        if (beamController != null) {
            beamController.Cleanup();
        }
        beamController = new WizardBeamController(id, _spellCastContainer, _backgroundLayer);

        if (lightningController != null) {
            lightningController.Cleanup();
        }
        lightningController = new WizardLightningController(_wizardContainer, _spellCastContainer);
    }

    public override void Cleanup()
    {
        _CleanupAnimationController();

        if (beamController != null) {
            beamController.Cleanup();
        }

        _CleanupMovementController();

        // The handler is unsubscribed before the runner is cleaned up.
        if (_effectRunner != null) {
            _effectRunner.preStart -= _HandleEffectPreStart;
            _effectRunner.Cleanup();
        }
        
        base.Cleanup();
    }

    private void _CleanupAnimationController()
    {
        if (animationController != null) {
            animationController.died -= _HandleWizardDied;
            animationController.Cleanup();
            animationController = null;
        }
    }

    private void _CleanupMovementController()
    {
        if (movementController != null) {
            movementController.Cleanup();
            movementController = null;
        }
    }

    public override void Update()
    {
        base.Update();

        // After death _active is false. The controllers stop, but the effect runner keeps updating
        // so the death effects still play.
        if (_active)
        {
            beamController.Update();
            lightningController.Update();

            if (movementController != null) {
                movementController.Update();
            }

            if (animationController != null) {
                animationController.Update();
            }

            // The appear poof plays on the second Update only.
            if (_updateNumber == 1) {
                _ShowAppearAnimation();
            }
        }
        
        _effectRunner.Update();

        _updateNumber++;
    }

    public virtual void SetWinner()
    {
        winner = true;
    }

    public GameObject FindChildByName(string name)
    {
        return WBTools.FindChildByName(_gameObject, name);
    }

    public void Disappear(bool playAudio = false)
    {
        if (playAudio) {
            WizardSpeechEffect speechEffect = new WizardSpeechEffect("STARTLE", false);
            speechEffect.SetWizard(this);
            speechEffect.Start();
        }

        animationController.Die();
    }

    public virtual void Pause()
    {
        animationController.Pause();
        if (movementController != null) {
            movementController.Pause();
        }
    }

    public virtual void Resume()
    {
        animationController.Resume();
        if (movementController != null) {
            movementController.Resume();
        }
    }

    /// <summary>
    /// Only IUserInjectable targets receive the user. Others are left untouched.
    /// </summary>
    public void Inject(IInjectable injectable)
    {
        if (injectable is IUserInjectable) {
            ((IUserInjectable)injectable).SetUser(_user);
        }
    }

    public void SetUser(IUser user)
    {
        _user = user;
    }

    private void _HandleEffectPreStart(AbstractEffect effect)
    {
        InjectionUtil.InjectEffect(this, effect);
    }

    private void _ShowAppearAnimation()
    {
        GameObject appearPoof = Singleton<ResourceManager>.instance.InstantiateByName("BRICK_SPAWN_POOF", new Vector3(globalPosition.x, globalPosition.y + _WIZARD_APPEAR_POOF_VERT_OFFSET));

        if (hasGameObject) {
            WBTools.SetLayerRecursively(appearPoof, layer, WBTools.LayerType.ANY);
        }

        // Every direct child needs a Renderer too, or this throws.
        appearPoof.GetComponent<Renderer>().sortingOrder = _WIZARD_APPEAR_POOF_RENDER_ORDER;

        foreach (GameObject go in WBTools.GetChildGameObjects(appearPoof)) {
            go.GetComponent<Renderer>().sortingOrder = _WIZARD_APPEAR_POOF_RENDER_ORDER;
        }
    }

    private void _HandleWizardDied()
    {
        _effectRunner.AddEffect(new AudioEffect("SFX_WIZARD_LOSE", 1, 0, 1, false, false, true, true));
        
        // Rumble and controller audio are only played when a user is set.
        if (_user != null) {
            _effectRunner.AddEffect(new TimedControllerRumbleEffect(255, 0, 0.5f, true));
            PS4ControllerAudioEffect controllerAudioEffect = new PS4ControllerAudioEffect("SFX_WIZARD_LOSE", 1, 1, false, false, true, true);
            controllerAudioEffect.SetUser(_user);
            controllerAudioEffect.Start();
        }

        GameObject wizardDeathParticleContainer = Singleton<ResourceManager>.instance.InstantiateByName("DESTROY_WIZARD_PARTICLES", _gameObject.transform.position);
        WBTools.SetLayerRecursively(wizardDeathParticleContainer, _gameObject.layer, WBTools.LayerType.ANY);

        // Deactivating the object ends visible updates. The effect runner still runs from Update.
        _active = false;
        _gameObject.SetActive(false);
    }

    protected override void _HandleObjectDestroyed()
    {
        // Controllers are released before the base class handles the destroyed object.
        _CleanupAnimationController();
        _CleanupMovementController();

        base._HandleObjectDestroyed();
    }
}
