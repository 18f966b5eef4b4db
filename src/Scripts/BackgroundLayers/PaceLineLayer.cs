/*
 * Moves a pace line each frame to the height the player would reach by climbing at an even rate
 * from zero to the target height over the level's starting time, and shows the remaining time on
 * it. SetGameModel must run first. It reads the target height and time-left models, records the
 * starting time and creates the line. Until then, Update does nothing, not even the base update.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Pace line layer.
/// </summary>
/// <description>
/// Pace lines are the horizontal lines you see fading across the background.
/// They're meant to be an easy visual way to see if you're making good time
/// and height before the level's timer finishes.
/// </description>
public class PaceLineLayer : BackgroundLayer, IGameModelInjectable {

	private const int _FINISH_LINE_LIMIT = 35;
	private const float _FADE_TIME = 1;
	private const float _PACE_LINE_ADJUSTMENT_TIME = 0.5f;
	private DataModelFloat _targetHeight;
	private DataModelFloat _timeLeft;

	private float _targetTime;

	private Camera _backgroundCamera;
	private GameObject _paceLineObject;

	private TextMeshPro _text;
	private GameModel _gameModel;

	public PaceLineLayer(string sortingLayer, Camera backgroundCamera, float parallaxMultiplier) : base(sortingLayer, parallaxMultiplier) {
		_backgroundCamera = backgroundCamera;
	}

	override public void Update() {
		if (_targetHeight != null && _timeLeft != null) {

			float timeLeft = _timeLeft.value;
			// Negative time is clamped to 0, so the line stops at the full target height and the
			// text never shows a negative time.
			if (timeLeft < 0) {
				timeLeft = 0;
			}

			float targetHeight = _targetHeight.value;

			// This is the fraction of time already spent. With a starting time of 60 and 45 left
			// it is 0.25, so a target height of 100 puts the line at world y 25.
			float pctTimeLeft = (_targetTime - timeLeft) / _targetTime;
			
			_text.text = TimeUtil.FormatTime(timeLeft, true);
			
			// Converts the game-world height to screen space through the zoomable game camera,
			// then back into the background camera's world, so the line matches that height on
			// screen.
			Vector3 heightInScreenSpace = zoomableCamera.camera.WorldToScreenPoint(new Vector3(0, targetHeight * pctTimeLeft));
			Vector3 heightInParalaxScreenSpace = _backgroundCamera.ScreenToWorldPoint(heightInScreenSpace);
			
			_paceLineObject.transform.position = new Vector3(0, heightInParalaxScreenSpace.y);

			base.Update();
		}
	}

	public void RemovePaceLine() {
		_paceLineObject.SetActive(false);
	}

	public void SetGameModel(GameModel gameModel) {
		// Only the first model is accepted. If TIME_LEFT is missing, _gameModel is still set, so
		// the line is never created and later calls are ignored.
		if (_gameModel == null) {
			_gameModel = gameModel;

			_targetHeight 	= gameModel.GetDataModel<DataModelFloat>("TARGET_HEIGHT");
			_timeLeft 		= gameModel.GetDataModel<DataModelFloat>("TIME_LEFT");

			if (_timeLeft == null) {
				return;
			}

			_targetTime 	= _timeLeft.value;

			_paceLineObject = Singleton<ResourceManager>.instance.InstantiateByName("PACE_LINE_PERSONAL_BEST", Vector3.zero, _layerContainer);
			_text = _paceLineObject.FindChildByName("Graphic/TextLeft").GetComponent<TextMeshPro>();
			_paceLineObject.SetLayerRecursively(_layerContainer.layer);
			GameObject tiles = _paceLineObject.FindChildByName("Tiles");
			GameObject[] tiles_children = tiles.GetChildGameObjects();
			// Every tile child without a TextMeshPro has its sprite alpha set to 0.7.
			foreach(GameObject tile in tiles_children) {
				if (tile.GetComponent<TextMeshPro>() == null) {
					SpriteRenderer tileSprite = tile.GetComponent<SpriteRenderer>();
					Color tileColor = tileSprite.color;
					tileColor.a = 0.7f;
					tileSprite.color = tileColor;
				}
			}

		}
	}
}
