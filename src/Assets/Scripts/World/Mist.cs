/*
 * Controls a mist particle effect. It fades out when the game's state machine enters FINISH, ROOF
 * or BASK, and tears itself down when the fade ends or when its particle system reports removal.
 * The fade animates the alpha of _TintColor on the material of the MistParticles child renderer.
 * Cleanup stops the fade, detaches both event handlers and releases the materials registered
 * through MaterialUtil.
 */
using DG.Tweening;
using UnityEngine;

public class Mist : WorldObject
{
    /// <summary>
    /// Vertical extent that MoveDownLineSpellContainer subtracts when measuring its distance above
    /// the tower.
    /// </summary>
    public const float HEIGHT = 5f;
    private const float _FADE_OUT_TIME = 1f;

    private AbstractGameController _gameController;
    private Material _mistMaterial;
    private Tweener _fadeOutTweener;
    private float _alpha = 1f;

    public Mist(GameObject startParent, AbstractGameController gameController) : base(startParent)
    {
        _gameController = gameController;
    }

    protected override void _Init()
    {
        base._Init();

        _gameObject.GetComponent<ParticleSystemAutoDestroy>().remove += _HandleParticleRemove;
        _gameController.stateMachine.stateChanged += _HandleStateChanged;

        GameObject mistParticles = WBTools.FindChildByName(_gameObject, "MistParticles");
        ParticleSystemRenderer particleSystemRenderer = mistParticles.GetComponent<ParticleSystemRenderer>();
        // Reading renderer.material gives this renderer its own material instance, so the fade
        // leaves the shared asset unchanged.
        _mistMaterial = particleSystemRenderer.material;

        MaterialUtil.AddMaterial(this, _mistMaterial);
    }

    public override void Cleanup()
    {
        // Cleanup can be reached from both the fade completing and the particle removal, so each
        // step guards against null.
        if (_fadeOutTweener != null && _fadeOutTweener.IsActive())
        {
            _fadeOutTweener.Kill();
        }
        _fadeOutTweener = null;

        if (_gameObject != null)
        {
            _gameObject.GetComponent<ParticleSystemAutoDestroy>().remove -= _HandleParticleRemove;
        }

        if (_gameController != null)
        {
            _gameController.stateMachine.stateChanged -= _HandleStateChanged;
        }

        MaterialUtil.CleanupMaterials(this);
        base.Cleanup();
    }

    private void _HandleParticleRemove(ParticleSystemAutoDestroy particleSystemAutoDestroy)
    {
        // Unsubscribes before Cleanup, which also tries to unsubscribe through the GameObject.
        particleSystemAutoDestroy.remove -= _HandleParticleRemove;
        Cleanup();
    }

    private void _HandleStateChanged(string stateName, string prevStateName, object data)
    {
        // Only the first matching state starts a fade; later state changes are ignored.
        if (_fadeOutTweener == null)
        {
            if (stateName == "FINISH" || stateName == "ROOF" || stateName == "BASK")
            {
                // Fades _alpha from 1 to 0 over one second, copying it into the material on each
                // update.
                _fadeOutTweener = DOTween.To(() => _alpha, x => _alpha = x, 0, 1)
                    .OnUpdate(_HandleFadeOutUpdate)
                    .OnComplete(_HandleFadeOutCompleted);
            }
        }
    }
        
    private void _HandleFadeOutUpdate()
    {
        Color color = _mistMaterial.GetColor("_TintColor");
        color.a = _alpha;
        _mistMaterial.SetColor("_TintColor", color);
    }

    private void _HandleFadeOutCompleted()
    {
        Cleanup();
    }
}
