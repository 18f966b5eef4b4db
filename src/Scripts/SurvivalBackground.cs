/*
 * Builds the survival backdrop as stacked parallax layers and animates it at runtime. Curse mode
 * blends the gradient, cloud and island colours and the cloud and mist speeds from the current set
 * toward a target set over one second. A DOTween tween drives _tweenProgress from 0 to 1,
 * _UpdateTween applies the lerped values to the layers on each tick, and _CompleteTween commits
 * the targets as the new current set. A brick placed through an injected gameplay controller may
 * drop a star, and at larger sizes the moon, which raises moonDropped.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SurvivalBackground : AbstractBackground, IGamePlayControllerInjectable {

    private const float _PARALLAX_MULTIPLIER_BACKGROUND_CLOUDS = 0.2f;
    private const float _PARALLAX_MULTIPLIER_ISLANDS_FOREGROUND = 0.35f;
    private const float _PARALLAX_MULTIPLIER_ISLANDS_BACKGROUND = 0.25f;
    private const float _PARALLAX_MULTIPLIER_CLOUDS1 = 0.6f;
    private const float _PARALLAX_MULTIPLIER_CLOUDS2 = 0.8f;

    public event Action moonDropped;

    /// <summary>
    /// Every controller passed to SetGamePlayController, kept so Cleanup can unsubscribe from each
    /// one's placeBrick.
    /// </summary>
    private List<AbstractGamePlayController> _gamePlayControllers;

    private StarrySkyLayer _starrySky;
    private MistLayer _backMistLayer;
    private MistLayer _midMistLayer;
    private GradientLayer _gradientLayer;
    private CloudLayer _backgroundCloudLayer;
    private SurvivalBackgroundIslandsLayer _backgroundIslandsLayer;
    private SurvivalForegroundIslandsLayer _foregroundIslandsLayer;

    /// <summary>
    /// Guards both transitions, so repeated Activate or Deactivate calls start no new tween.
    /// </summary>
    private bool _curseModeActive = false;
    private Tween _curseModeTween;
    /// <summary>
    /// The tween writes this from 0 to 1, and _UpdateTween reads it as the blend factor.
    /// </summary>
    private float _tweenProgress;

    /// <summary>
    /// The _current values describe what the layers show when no transition is running. They start
    /// at the normal look built in _AddLayers and change only in _CompleteTween.
    /// </summary>
    private Color _currentGradientTopColour = new Color(0.2f, 0.1176471f, 0.4039216f);
    private Color _currentGradientBottomColour = new Color(0.3568628f, 0.3254902f, 0.6784314f);
    private Color _currentGradientOverlayColour = new Color(0.3568628f, 0.2352941f, 0.6862745f);

    private Color _currentBackgroundCloudColour = new Color(0.3490196f, 0.3137255f, 0.6627451f);
    private Color _currentCloudColour = Color.white;
    private Color _currentIslandsColour = Color.white;

    private float _currentMistSpeed = 1f;
    private float _currentCloudSpeed = 1f;

    private List<MistLayer> _mistLayers = new List<MistLayer>();
    private List<CloudLayer>  _foregroundCloudLayers = new List<CloudLayer>();

    /// <summary>
    /// Targets of the running transition, filled by ActivateCurseMode or DeactivateCurseMode.
    /// </summary>
    private Color _nextGradientTopColour;
    private Color _nextGradientBottomColour;
    private Color _nextGradientOverlayColour;

    private Color _nextBackgroundCloudColour;
    private Color _nextCloudColour;
    private Color _nextIslandsColour;

    private float _nextMistSpeed;
    private float _nextCloudSpeed;

    public SurvivalBackground(ZoomableCamera zoomableCamera) : 
        base(zoomableCamera, "Background", "BackgroundCamera", "BackgroundContainer") {
        _gamePlayControllers = new List<AbstractGamePlayController>();
    }

    public override void Cleanup() {
        base.Cleanup();
        foreach (AbstractGamePlayController gamePlayController in _gamePlayControllers) {
            gamePlayController.placeBrick -= _HandlePlaceBrick;
        }
        // Killing an active tween stops further _UpdateTween and _CompleteTween callbacks after
        // cleanup.
        if (_curseModeTween != null && _curseModeTween.IsActive()) {
            _curseModeTween.Kill();
        }
        _curseModeTween = null;
    }

    public void SetGamePlayController(AbstractGamePlayController gamePlayController) {
        gamePlayController.placeBrick += _HandlePlaceBrick;
        _gamePlayControllers.Add(gamePlayController);
    }

    public override void Update() {

        // All mist layers share the screen's bottom-left corner; only their top edge differs.
        Vector3 cameraBottomLeft = _camera.ViewportToWorldPoint(new Vector3(0f, 0f, _camera.nearClipPlane));

        for (int i = 0; i < _mistLayers.Count; i++) {
            // The top edge sits at viewport height 0.14 + i * 0.05, which gives 0.14, 0.19 and
            // 0.24 for the three layers in _mistLayers order, so later layers cover a taller band.
            Vector3 cameraTopRight = _camera.ViewportToWorldPoint(new Vector3(1f, 1f * (0.14f + i * 0.05f), _camera.nearClipPlane));
            _mistLayers[i].UpdateSizeAndPosition(cameraBottomLeft, cameraTopRight);
        }

        base.Update();
    }

    public void ActivateCurseMode() {
        if (!_curseModeActive) {
            // The duration is .4 * 2.5 = 1 second, blending from the current look to the curse
            // targets assigned below.
            _curseModeTween = DOTween.To(x => _tweenProgress = x, 0f, 1f, .4f * 2.5f).OnUpdate(_UpdateTween).OnComplete(_CompleteTween);
            _curseModeActive = true;

            _nextGradientBottomColour = new Color(0.5764706f, 0.2509804f, 0.6156863f);
            _nextGradientTopColour = new Color(0.1019608f, 0.05098039f, 0.2274510f);
            _nextGradientOverlayColour = new Color(0.5647059f, 0.2039216f, 0.4313726f);
            _nextBackgroundCloudColour = new Color(0.2196078f, 0.1333333f, 0.4117647f);
            _nextCloudColour = new Color(0.6509804f, 0.6509804f, 0.6509804f);
            _nextIslandsColour = new Color(0.6509804f, 0.6509804f, 0.6509804f);
            // Mist speed moves to 5 and cloud speed to 138, against the normal value of 1 for
            // both.
            _nextMistSpeed = 5f;
            _nextCloudSpeed = 138f;
        }
    }

    public void DeactivateCurseMode() {
        if (_curseModeActive) {
            // The same one-second blend, now back to the normal values, which match the field
            // initialisers and the colours in _AddLayers.
            _curseModeTween = DOTween.To(x => _tweenProgress = x, 0f, 1f, .4f * 2.5f).OnUpdate(_UpdateTween).OnComplete(_CompleteTween);
            _nextGradientBottomColour = new Color(0.3568628f, 0.3254902f, 0.6784314f);
            _nextGradientTopColour = new Color(0.2f, 0.1176471f, 0.4039216f);
            _nextGradientOverlayColour = new Color(0.3568628f, 0.2352941f, 0.6862745f);
            _nextBackgroundCloudColour = new Color(0.3490196f, 0.3137255f, 0.6627451f);
            _nextCloudColour = Color.white;
            _nextIslandsColour = Color.white;
            _nextMistSpeed = 1f;
            _nextCloudSpeed = 1f;
            _curseModeActive = false;
        }
    }

    /// <summary>
    /// Adds the gradient, far clouds, back and front islands, two foreground cloud layers, stars
    /// and three mist layers, in that order. The colours and speeds here are the normal look that
    /// curse mode blends away from.
    /// </summary>
    protected override void _AddLayers() {

        _gradientLayer = new GradientLayer(
            _camera,
            new Color(0.2f, 0.1176471f, 0.4039216f),
            new Color(0.3568628f, 0.3254902f, 0.6784314f),
            new Color(0.3568628f, 0.2352941f, 0.6862745f)
        );
        _AddLayer(_gradientLayer);

        string[] backgroundCloudIds = new string[] { "LWS_LARGE_CLOUD1", "LWS_LARGE_CLOUD2" };
        _backgroundCloudLayer = new CloudLayer(backgroundCloudIds, 1f * 0.15f,
            _PARALLAX_MULTIPLIER_ISLANDS_BACKGROUND, 0, 0, _camera, "BackgroundClouds",
            _PARALLAX_MULTIPLIER_BACKGROUND_CLOUDS, new Color(0.3490196f, 0.3137255f, 0.6627451f));
        _AddLayer(_backgroundCloudLayer);

        _backgroundIslandsLayer = new SurvivalBackgroundIslandsLayer(_camera, "BackgroundLandscape", _PARALLAX_MULTIPLIER_ISLANDS_BACKGROUND);
        _AddLayer(_backgroundIslandsLayer);
        
        _foregroundIslandsLayer = new SurvivalForegroundIslandsLayer(_camera, "BackgroundLandscapeFront", _PARALLAX_MULTIPLIER_ISLANDS_FOREGROUND);
        _AddLayer(_foregroundIslandsLayer);

        string[] cloudIds1 = new string[] { "LWS_CLOUD1", "LWS_CLOUD2", "LWS_CLOUD3", "LWS_CLOUD4", "LWS_CLOUD5", "LWS_CLOUD6" };
        CloudLayer cloudLayer1 = new CloudLayer(cloudIds1, 1f * 0.4f, 0.5f, 0.5f, (1f * 2f), _camera, "Clouds1", _PARALLAX_MULTIPLIER_CLOUDS1, Color.white);
        // Both foreground cloud layers go into _foregroundCloudLayers so curse mode can recolour
        // them and change their speed together.
        _foregroundCloudLayers.Add(cloudLayer1);
        _AddLayer(cloudLayer1);

        string[] cloudIds2 = new string[] { "LWS_CLOUD7", "LWS_CLOUD8", "LWS_CLOUD9", "LWS_CLOUD10" };
        CloudLayer cloudLayer2 = new CloudLayer(cloudIds2, 1f * 0.4f, 0.5f, 0.5f, (1f * 2f), _camera, "Clouds2", _PARALLAX_MULTIPLIER_CLOUDS2, Color.white);
        _AddLayer(cloudLayer2);
        _foregroundCloudLayers.Add(cloudLayer2);
        _AddLayer(cloudLayer2);

        _starrySky = new StarrySkyLayer(_camera, "Stars");
        _AddLayer(_starrySky);

        MistLayer backMistLayer = new MistLayer("BackgroundMistFront", 1f * 1f, new Color(0.7529412f, 0.6392157f, 0.8823529f), 1f * 0.1f, _PARALLAX_MULTIPLIER_CLOUDS2);
        _AddLayer(backMistLayer);
        // The order of _mistLayers sets each layer's band height in Update and decides which
        // layers get the curse mist speed.
        _mistLayers.Add(backMistLayer);

        MistLayer midMistLayer = new MistLayer("BackgroundMistMid", 1f * 1f, new Color(0.8117647f, 0.6392157f, 0.8705882f), 1f * 0.5f, _PARALLAX_MULTIPLIER_CLOUDS1);
        _AddLayer(midMistLayer);
        _mistLayers.Add(midMistLayer);

        MistLayer backMostMistLayer = new MistLayer("Clouds1", 1f * 1f, new Color(0.5921569f, 0.4901961f, 0.8470588f), 1f * 0.3f, 0.4f);
        _AddLayer(backMostMistLayer);
        _mistLayers.Add(backMostMistLayer);
    }

    private void _CompleteTween() {
        // Commits the targets, so the next transition starts from where this one ended.
        _currentGradientBottomColour = _nextGradientBottomColour;
        _currentGradientTopColour = _nextGradientTopColour;
        _currentGradientOverlayColour = _nextGradientOverlayColour;
        _currentBackgroundCloudColour = _nextBackgroundCloudColour;
        _currentCloudColour = _nextCloudColour;
        _currentIslandsColour = _nextIslandsColour;
        _currentMistSpeed = _nextMistSpeed;
        _currentCloudSpeed = _nextCloudSpeed;
        // Cleared so Cleanup has nothing to kill once the blend has finished.
        _curseModeTween = null;
    }

    private void _UpdateTween() {
        // Each value is a linear blend between current and target; for example, at progress 0.5 a
        // cloud speed moving from 1 to 138 is 69.5.
        Color bottomColour = Color.Lerp(_currentGradientBottomColour, _nextGradientBottomColour, _tweenProgress);
        Color topColour = Color.Lerp(_currentGradientTopColour, _nextGradientTopColour, _tweenProgress);
        Color overlayColour = Color.Lerp(_currentGradientOverlayColour, _nextGradientOverlayColour, _tweenProgress);
        Color backgroundCloudColour = Color.Lerp(_currentBackgroundCloudColour, _nextBackgroundCloudColour, _tweenProgress);
        Color cloudColour = Color.Lerp(_currentCloudColour, _nextCloudColour, _tweenProgress);
        Color islandsColour = Color.Lerp(_currentIslandsColour, _nextIslandsColour, _tweenProgress);
        float mistSpeed = Mathf.Lerp(_currentMistSpeed, _nextMistSpeed, _tweenProgress);
        float cloudSpeed = Mathf.Lerp(_currentCloudSpeed, _nextCloudSpeed, _tweenProgress);

        // The null checks skip layers that _AddLayers has not created yet.
        if (_gradientLayer != null) {
            _gradientLayer.ChangeColours(topColour, bottomColour, overlayColour);
        }
        if(_backgroundCloudLayer != null) {
            _backgroundCloudLayer.ChangeColour(backgroundCloudColour);
        }
        if(_foregroundCloudLayers != null) {
            foreach (var foregroundCloudLayer in _foregroundCloudLayers) {
                foregroundCloudLayer.ChangeColour(cloudColour);
                foregroundCloudLayer.ChangeSpeed(cloudSpeed);
            }
        }
        if(_backgroundIslandsLayer != null) {
            _backgroundIslandsLayer.ChangeColour(islandsColour);
        }
        if(_foregroundIslandsLayer != null) {
            _foregroundIslandsLayer.ChangeColour(islandsColour);
        }
        if(_mistLayers != null) {
            foreach (var mistLayer in _mistLayers) {
                mistLayer.ChangeSpeed(mistSpeed);
            }
        }
    }

    private void _OnMoonDropped() {
        if (moonDropped != null) {
            moonDropped();
        }

    }

    private void _HandlePlaceBrick(Brick brick) {
        // The placed brick's x scale plus 0.01, so an x of 1.995 still counts as 2.
        float scale = brick.localScale.x + 0.01f;
        // Below 2 nothing happens. From 2 a star drops, and from 2 + (2 - 1) * 0.5 = 2.5 the moon
        // drops first and moonDropped fires. For example, an x of 2.2 gives a star only, while an
        // x of 3 gives the moon and then a star.
        if (scale >= 2f) {
            int moonLevel = 2;
            if (scale >= 2f + (moonLevel - 1) * 0.5f) {
                _starrySky.DropMoon();
                _OnMoonDropped();
            }
            _starrySky.DropStar();
        }
    }
}
