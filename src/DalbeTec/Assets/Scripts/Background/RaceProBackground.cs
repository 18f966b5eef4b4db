/*
 * Builds the stormy pro race backdrop and flashes lightning at random intervals. The constructor
 * picks the first interval. Update counts elapsed time and, once the interval is reached, flashes
 * the lightning layer and the islands layer together and picks a new interval. An injected game
 * controller lets it hold lightning back while the state machine is in INTRO.
 */
using System;
using UnityEngine;

public class RaceProBackground : AbstractBackground, IGameControllerInjectable, IInjectable
{
	// Constants.
	private const int _WAVES_START_Y = 3;
	private const int _WAVES_HEIGHT = 2;
	private const float _WAVES_MAX_SCALE = 0.5f;
	private const float _WAVES_MIN_SCALE = 0.2f;
	private const float _LIGHTNING_INTERVAL_MIN = 5.0f;
	private const float _LIGHTNING_INTERVAL_MAX = 14.0f;
	private const float _PARALLAX_MULTIPLIER_ISLANDS = 0.3f;
	private const float _PARALLAX_MULTIPLIER_BACKGROUND_CLOUDS = 0.2f;
	private const float _PARALLAX_MULTIPLIER_CLOUDS1 = 0.6f;
	private const float _PARALLAX_MULTIPLIER_CLOUDS2 = 0.8f;
	private const float _WATER_HEIGHT = 6.0f;

	// Members.
	private float _time;
	/// <summary>
	/// Seconds until the next flash, drawn between 5 and 14 inclusive.
	/// </summary>
	private float _lightningInterval;
	/// <summary>
	/// Both are set in _AddLayers and used by Update, so Update relies on _AddLayers having run.
	/// </summary>
	private LightningLayer _lightningLayer;
	private IslandsProLayer _islandsLayer;
	private AbstractGameController _gameController;


	public RaceProBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Background", "BackgroundCamera", "BackgroundContainer")
	{
		_lightningInterval = UnityEngine.Random.Range(5.0f, _LIGHTNING_INTERVAL_MAX);
	}

	public override void Cleanup()
	{
		base.Cleanup();
	}

	public override void Update()
	{
		base.Update();

		_time += Time.deltaTime;
		// While lightning is held back in INTRO, _time is not reset and keeps growing, so a flash
		// fires on the first frame after the intro ends.
		if (_time >= _lightningInterval)
		{
			if(_gameController == null || _gameController.stateMachine.state != "INTRO")
			{
				_time = 0.0f;
				_lightningInterval = UnityEngine.Random.Range(5.0f, _LIGHTNING_INTERVAL_MAX);
				_lightningLayer.DoLightning();
				_islandsLayer.DoLightning();
			}
		}
	}

	protected override void _AddLayers()
	{
		//Sky.
		_AddLayer(new GradientLayer(_camera, new Color(49.0f / 255.0f, 21.0f / 255.0f, 138.0f / 255.0f), new Color(13.0f / 255.0f, 119.0f / 255.0f, 154.0f / 255.0f), new Color(37.0f / 255.0f, 25.0f / 255.0f, 126.0f / 255.0f)));

		//Background clouds.
		string[] largeCloudArray = new string[] { "PRO_RACE_CLOUD", "PRO_RACE_CLOUD" };
		_AddLayer(new CloudLayer(largeCloudArray, 0.15f, 0.25f, 0, 0, _camera, "BackgroundClouds", _PARALLAX_MULTIPLIER_BACKGROUND_CLOUDS));

		// Lightning.
		_lightningLayer = new LightningLayer("BackgroundLandscape", _camera);
		_AddLayer(_lightningLayer);

		//Water.
		_AddLayer(new WaterGradientLayer("BackgroundLandscapeFront", _camera, _PARALLAX_MULTIPLIER_ISLANDS, new Color(13.0f / 255.0f, 119.0f / 255.0f, 154.0f / 255.0f), new Color(49.0f / 255.0f, 21.0f / 255.0f, 138.0f / 255.0f)));

		//Islands.
		_islandsLayer = new IslandsProLayer(_camera, "BackgroundLandscapeFront", _PARALLAX_MULTIPLIER_ISLANDS);
		_AddLayer(_islandsLayer);

		// Waves.
		_AddLayer(new WavesLayer(_WAVES_START_Y, _WAVES_HEIGHT, _WAVES_MAX_SCALE, _WAVES_MIN_SCALE, "BackgroundLandscapeFront", _camera, _PARALLAX_MULTIPLIER_ISLANDS));

		// Rain particles.
		_AddLayer(new RainLayer("RAIN_PARTICLES_BACKGROUND", "BackgroundLandscape"));

		// Wind.
		_AddLayer(new WindZoneLayer("BackgroundLandscape", 0.0f));
	}

	public void SetGameController(AbstractGameController gameController)
	{
		// Null is allowed; Update then flashes without checking any state.
		_gameController = gameController;
	}
}
