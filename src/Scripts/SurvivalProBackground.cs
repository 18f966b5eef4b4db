/*
 * Builds the same parallax layer stack as SurvivalBackground, but fixed at its curse look from the
 * start. The gradient and far cloud colours, the grey islands and clouds, the cloud speed of 138
 * and the mist speed of 5 all match the curse mode targets. It has no transitions, brick handling
 * or moon event; Update only fits the mist layers to bottom bands of the screen before the base
 * update runs.
 */
using UnityEngine;

public class SurvivalProBackground : AbstractBackground {

    private const float _PARALLAX_MULTIPLIER_BACKGROUND_CLOUDS = 0.2f;
    private const float _PARALLAX_MULTIPLIER_ISLANDS_FOREGROUND = 0.35f;
    private const float _PARALLAX_MULTIPLIER_ISLANDS_BACKGROUND = 0.25f;
    private const float _PARALLAX_MULTIPLIER_CLOUDS1 = 0.6f;
    private const float _PARALLAX_MULTIPLIER_CLOUDS2 = 0.8f;

    private StarrySkyLayer _starrySky;
    private MistLayer _backMistLayer;
    private MistLayer _midMistLayer;
    private GradientLayer _gradientLayer;
    private CloudLayer _backgroundCloudLayer;
    private SurvivalBackgroundIslandsLayer _backgroundIslandsLayer;
    private SurvivalForegroundIslandsLayer _foregroundIslandsLayer;

    /// <summary>
    /// Filled in _AddLayers; its order sets each mist layer's band height in Update.
    /// </summary>
    private System.Collections.Generic.List<MistLayer> _mistLayers = new System.Collections.Generic.List<MistLayer>();
    private System.Collections.Generic.List<CloudLayer> _foregroundCloudLayers = new System.Collections.Generic.List<CloudLayer>();

    public SurvivalProBackground(ZoomableCamera zoomableCamera) : 
        base(zoomableCamera, "Background", "BackgroundCamera", "BackgroundContainer") {
    }

    public override void Update() {

        // The bottom-left corner shared by every mist band.
        Vector3 cameraBottomLeft = _camera.ViewportToWorldPoint(new Vector3(0f, 0f, _camera.nearClipPlane));

        int i = 0;
        while (i < _mistLayers.Count) {
            // The band top sits at viewport height 0.14 + i * 0.05, which gives 0.14, 0.19 and
            // 0.24 for the three mist layers.
            Vector3 cameraTopRight = _camera.ViewportToWorldPoint(new Vector3(1f, 1f * (0.14f + i * 0.05f), _camera.nearClipPlane));
            _mistLayers[i].UpdateSizeAndPosition(cameraBottomLeft, cameraTopRight);
            i++;
        }

        base.Update();
    }

    /// <summary>
    /// Layers are added in the same order as in SurvivalBackground: gradient, far clouds, islands,
    /// foreground clouds, stars, then three mist layers.
    /// </summary>
    protected override void _AddLayers() {

        // The top, bottom and overlay colours equal the curse mode targets used by
        // SurvivalBackground.
        _gradientLayer = new GradientLayer(
            _camera,
            new Color(0.1019608f, 0.05098039f, 0.2274510f),
            new Color(0.5764706f, 0.2509804f, 0.6156863f),
            new Color(0.5647059f, 0.2039216f, 0.4313726f)
        );
        _AddLayer(_gradientLayer);

        string[] backgroundCloudIds = new string[] { "LWS_LARGE_CLOUD1", "LWS_LARGE_CLOUD2" };
        _backgroundCloudLayer = new CloudLayer(backgroundCloudIds, 1f * 0.15f,
            _PARALLAX_MULTIPLIER_ISLANDS_BACKGROUND, 0, 0, _camera, "BackgroundClouds",
            _PARALLAX_MULTIPLIER_BACKGROUND_CLOUDS, new Color(0.2196078f, 0.1333333f, 0.4117647f));
        _AddLayer(_backgroundCloudLayer);

        _backgroundIslandsLayer = new SurvivalBackgroundIslandsLayer(_camera, "BackgroundLandscape", _PARALLAX_MULTIPLIER_ISLANDS_BACKGROUND);
        _AddLayer(_backgroundIslandsLayer);
        // Both island layers are tinted 0.65 grey after being added, the same grey as the curse
        // targets.
        _backgroundIslandsLayer.ChangeColour(new Color(0.6509804f, 0.6509804f, 0.6509804f));

        _foregroundIslandsLayer = new SurvivalForegroundIslandsLayer(_camera, "BackgroundLandscapeFront", _PARALLAX_MULTIPLIER_ISLANDS_FOREGROUND);
        _AddLayer(_foregroundIslandsLayer);
        _foregroundIslandsLayer.ChangeColour(new Color(0.6509804f, 0.6509804f, 0.6509804f));

        string[] cloudIds1 = new string[] { "LWS_CLOUD1", "LWS_CLOUD2", "LWS_CLOUD3", "LWS_CLOUD4", "LWS_CLOUD5", "LWS_CLOUD6" };
        CloudLayer cloudLayer1 = new CloudLayer(cloudIds1, 1f * 0.4f, 0.5f, 0.5f, (1f * 2f), _camera, "Clouds1", _PARALLAX_MULTIPLIER_CLOUDS1, Color.white);
        _foregroundCloudLayers.Add(cloudLayer1);
        _AddLayer(cloudLayer1);
        // Speed 138 matches the curse cloud speed; as with every recolour and speed change here,
        // it is applied after _AddLayer.
        cloudLayer1.ChangeSpeed(138f);
        cloudLayer1.ChangeColour(new Color(0.6509804f, 0.6509804f, 0.6509804f));

        string[] cloudIds2 = new string[] { "LWS_CLOUD7", "LWS_CLOUD8", "LWS_CLOUD9", "LWS_CLOUD10" };
        CloudLayer cloudLayer2 = new CloudLayer(cloudIds2, 1f * 0.4f, 0.5f, 0.5f, (1f * 2f), _camera, "Clouds2", _PARALLAX_MULTIPLIER_CLOUDS2, Color.white);
        _AddLayer(cloudLayer2);
        _foregroundCloudLayers.Add(cloudLayer2);
        _AddLayer(cloudLayer2);
        cloudLayer2.ChangeSpeed(138f);
        cloudLayer2.ChangeColour(new Color(0.6509804f, 0.6509804f, 0.6509804f));

        _starrySky = new StarrySkyLayer(_camera, "Stars");
        _AddLayer(_starrySky);

        // Each mist layer is set to speed 5, the curse mist speed, after being added.
        MistLayer backMistLayer = new MistLayer("BackgroundMistFront", 1f * 1f, new Color(0.7529412f, 0.6392157f, 0.8823529f), 1f * 0.1f, _PARALLAX_MULTIPLIER_CLOUDS2);
        _AddLayer(backMistLayer);
        _mistLayers.Add(backMistLayer);
        backMistLayer.ChangeSpeed(5f);

        MistLayer midMistLayer = new MistLayer("BackgroundMistMid", 1f * 1f, new Color(0.8117647f, 0.6392157f, 0.8705882f), 1f * 0.5f, _PARALLAX_MULTIPLIER_CLOUDS1);
        _AddLayer(midMistLayer);
        _mistLayers.Add(midMistLayer);
        midMistLayer.ChangeSpeed(5f);

        MistLayer backMostMistLayer = new MistLayer("Clouds1", 1f * 1f, new Color(0.5921569f, 0.4901961f, 0.8470588f), 1f * 0.3f, 0.4f);
        _AddLayer(backMostMistLayer);
        _mistLayers.Add(backMostMistLayer);
        backMostMistLayer.ChangeSpeed(5f);
    }
}
