/*
 * Runs the end-of-round brick count for one puzzle player. Enable reads the bask data, takes the
 * highest tower value as the score that ends the count, and resets counting. The _DoBaskEffect
 * override starts a 1.5 second timer, and when it completes the count text is spawned and counting
 * turns on. While counting, each step reveals a brick, raises the score, and rotates and lifts the
 * text, until the highest score or the brick count is reached. The count slows at scores that
 * other players reached. _DoBaskEnd then styles the text for a win, draw or loss and queues the
 * winner effects.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class PuzzleGameBaskController : AbstractGameBaskController, IGameControllerInjectable, IGameModelInjectable {

	private const float _COUNT_MESSAGE_ROTATE_AMOUNT = 10f;
	private const float _COUNT_MESSAGE_ROTATE_TIME = 0.1f;

	private const float _BRICK_COUNT_INTERVAL = 0.15f;
	private const float _BRICK_COUNT_INTERVAL_OTHER_PLAYER = 0.8f;

	private const float _COUNT_MESSAGE_TARGET_Y = 6f;
	private const float _COUNT_MESSAGE_Y_OFFSET = 4f;
	private const float _COUNT_MESSAGE_MOVE_TIME = 0.1f;

	private const float _WIN_MESSAGE_OFFSET = 11f;

	private const float _BASK_EFFECT_START_DELAY = 1.5f;

	private const float _LARGE_COUNT_FONT_SIZE = 50f;

	private const float _MIN_CAMERA_HEIGHT = 40f;
	private const float _MIN_WIDTH = 10f;

	private const float _EXP_MODIFIER = 0.7f;

	private Timer _startTimer;

	private List<TowerPart> _towerParts;

	private int _brickIndex;
	private int _score;
	private bool _counting;
	private float _time;

	private GameObject _countText;
	private TextMeshPro[] _countTextLabels;

	private GameModel _gameModel;

	private BaskStateData _baskStateData;

	private float _targetHeight;

	private float _countInterval;

	private AnimationEventHandler _winnerAnimationEventHandler;

	/// <summary>
	/// Largest entry in towerValues, never below 0; counting ends when _score reaches it.
	/// </summary>
	private float _highestScore;

	private DataModelFloat _widestTowerModel;
	private DataModelFloat _cameraOffsetModel;

	/// <summary>
	/// Index 0 is the controller whose player alone plays the count tick and the win music.
	/// </summary>
	private string[] _winningControllerIds;

	private string _gameControllerId;

	public PuzzleGameBaskController() : base(useBrickFlash : true, useRoofBounceBack : true) {
	}

	public override void Enable (string prevStateName, object data) {
		_countInterval = _BRICK_COUNT_INTERVAL;
		_baskStateData = (BaskStateData)data;

		_winningControllerIds = _baskStateData.winningControllerIds;

		_highestScore = 0;
		// For example, towerValues 4, 9, 9 give 9. An empty array leaves the value at 0.
		foreach (float towerValue in _baskStateData.towerValues) {
			_highestScore = Mathf.Max (_highestScore, towerValue);
		}

		_counting = false;

		_brickIndex = 0;

		base.Enable (prevStateName, data);
	}

	public override void Disable (string nextStateName) {
		base.Disable (nextStateName);

		if (_startTimer != null) {
			_startTimer.complete -= _HandleStartTimerComplete;
			_startTimer = null;
		}

		if (_winnerAnimationEventHandler != null) {
			_winnerAnimationEventHandler.animationEvent -= _HandleWinnerAnimationEvent;
		}

		DoTweenUtil.CleanupTweens (this);
	}

	public override void UpdateController () {
		if (_startTimer != null) {
			_startTimer.Update ();
		}

		base.UpdateController ();

		if (_counting) {
			float height = _cameraOffsetModel.value;

			_time += Time.deltaTime;

			// A step happens only after more than _countInterval seconds since the last one,
			// because _time is reset after every step.
			if (_time > _countInterval) {
				// BRICK_COUNT caps the number of steps. Once _brickIndex reaches it, the count
				// ends even if _highestScore was not reached.
				if (_brickIndex < _gameModel.GetDataModel<DataModelInt>("BRICK_COUNT").value) {
					TowerPart part = null;
					
					// There may be fewer tower parts than BRICK_COUNT. Steps past the last part
					// still add to the score, just without a brick flash.
					if (_brickIndex < _towerParts.Count) {
						part = _towerParts[_brickIndex];
					}
					
					if (part != null && part is Brick) {
						Brick brick = (Brick)part;

						brick.ShowAnimation("Default");

						List<EdgeDecorationModifier> edgeDecorationModifiers = brick.GetModifiers<EdgeDecorationModifier>();

						foreach (EdgeDecorationModifier edgeDecorationModifier in edgeDecorationModifiers) {
							brick.RemoveModifier(edgeDecorationModifier);
						}

						brick.ApplyModifier(new FlashBrickModifier());
					}

					_score++;

					_countText.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, _COUNT_MESSAGE_ROTATE_AMOUNT));

					DoTweenUtil.AddTween(this, _countText.transform.DORotate(Vector3.zero, _COUNT_MESSAGE_ROTATE_TIME));

					float mostBricks = _gameModel.GetDataModel<DataModelInt>("MOST_BRICKS").value;

					// Progress grows exponentially with the share of MOST_BRICKS counted so far.
					// When _score equals mostBricks it is e^0.7 - 1, about 1.01; at half the
					// bricks it is about 0.42.
					float progress = Mathf.Exp(_EXP_MODIFIER*_score/mostBricks) - 1;

					// The text rises from just above the target height, adjusted by the live
					// camera offset, by progress times the space left below the camera top (see
					// _GetCountNumberOffset).
					DoTweenUtil.AddTween(this, _countText.transform.DOLocalMoveY(_targetHeight - height + _COUNT_MESSAGE_Y_OFFSET + _GetCountNumberOffset(progress), _COUNT_MESSAGE_MOVE_TIME));

					foreach (TextMeshPro countTextLevel in _countTextLabels) {
						countTextLevel.text = _score + "";
					}

					// Only a winning wizard whose controller is the first winner plays the tick.
					// Its last argument grows from 1 toward about 1.5 as progress nears 1.
					if (_wizard.winner && _gameControllerId == _winningControllerIds[0]) {
						AudioEffect countNumberEffect = new LocalAudioEffect("SFX_BRICK_COUNT", 1f, 0f, 1f + progress*0.5f);

						countNumberEffect.Start();
					}

					// Reaching the top score ends the count. Otherwise, if any player's tower
					// value equals the current score, the next step waits 0.8 s instead of 0.15 s.
					// For example, towerValues 3 and 7 pause longer after 3 and end at 7.
					if (_score == _highestScore) {
						_DoBaskEnd();
					} else {
						bool otherWinner = false;

						foreach (float towerValue in _baskStateData.towerValues) {
							if (towerValue == _score) {
								otherWinner = true;
								break;
							}
						}

						_countInterval = otherWinner ? _BRICK_COUNT_INTERVAL_OTHER_PLAYER : _BRICK_COUNT_INTERVAL;
					}

					_brickIndex ++;
				} else {
					_DoBaskEnd();
				}

				_time = 0f;
			}
		}
	}

	/// <summary>
	/// TARGET_HEIGHT is read once here, so later changes to it are not seen. WIDEST_TOWER and
	/// CAMERA_OFFSET are kept as models and read live.
	/// </summary>
	public void SetGameModel (GameModel gameModel) {
		_gameModel = gameModel;

		_targetHeight = _gameModel.GetDataModel<DataModelFloat>("TARGET_HEIGHT").value;


		_widestTowerModel = gameModel.GetDataModel<DataModelFloat>("WIDEST_TOWER");
		_cameraOffsetModel = gameModel.GetDataModel<DataModelFloat>("CAMERA_OFFSET");
	}

	public void SetGameController (AbstractGameController gameController) {
		_gameControllerId = gameController.id;
	}

	/// <summary>
	/// Picks loser, draw or winner materials; a draw means more than one winning id. Winners and
	/// draws also get the large font size. The labels are found by their child names, TextFront and
	/// TextBack.
	/// </summary>
	private void _ShowCountMessageFinalState () {
		TextMeshPro frontText = WBTools.FindChildByName(_countText, "TextFront").GetComponent<TextMeshPro>();
		TextMeshPro backText = WBTools.FindChildByName(_countText, "TextBack").GetComponent<TextMeshPro>();

		Material frontMaterial = null;
		Material backMaterial = null;

		if (!_wizard.winner) {
			frontMaterial = (Material)ResourceManager.instance.GetRawByName("COUNT_MESSAGE_TEXT_LOSER_FRONT_MATERIAL");
			backMaterial = (Material)ResourceManager.instance.GetRawByName("COUNT_MESSAGE_TEXT_LOSER_BACK_MATERIAL");
		} else {
			if (_baskStateData.winningControllerIds.Length > 1) {
				frontMaterial = (Material)ResourceManager.instance.GetRawByName("COUNT_MESSAGE_TEXT_DRAW_FRONT_MATERIAL");
				backMaterial = (Material)ResourceManager.instance.GetRawByName("COUNT_MESSAGE_TEXT_DRAW_BACK_MATERIAL");
			} else {
				frontMaterial = (Material)ResourceManager.instance.GetRawByName("COUNT_MESSAGE_TEXT_WINNER_FRONT_MATERIAL");
				backMaterial = (Material)ResourceManager.instance.GetRawByName("COUNT_MESSAGE_TEXT_WINNER_BACK_MATERIAL");
			}

			frontText.fontSize = _LARGE_COUNT_FONT_SIZE;
			backText.fontSize = _LARGE_COUNT_FONT_SIZE;
		}


		if (frontMaterial != null) {
			frontText.GetComponent<FontChanger>().UpdateFontMaterial(frontMaterial);
		}

		if (backMaterial != null) {
			backText.GetComponent<FontChanger>().UpdateFontMaterial(backMaterial);
		}
	}

	/// <summary>
	/// Stops counting and puts the text in its final look. A winner spawns a draw or winner banner
	/// near the camera top. A draw shows the winner background at once, while a single winner waits
	/// for the banner's animation events. Only the first winning controller changes the music, but
	/// every winner queues the wizard's cast-other animation and speech. A loser makes the wizard
	/// disappear. _OnBaskFinished is reported in every case.
	/// </summary>
	private void _DoBaskEnd() {
		_counting = false;
		
		this._ShowCountMessageFinalState ();

		if (_wizard.winner) {
			
			GameObject winText = null;

			if (_baskStateData.winningControllerIds.Length > 1) {
				winText = ResourceManager.instance.InstantiateByName("DRAW_TEXT", new Vector3(0f, _zoomableCamera.top - _WIN_MESSAGE_OFFSET), _gameWorldContainer);

				this._HandleWinnerAnimationEvent(null);
			} else {
				winText = ResourceManager.instance.InstantiateByName("WINNER_TEXT", new Vector3(0f, _zoomableCamera.top - _WIN_MESSAGE_OFFSET), _gameWorldContainer);

				_winnerAnimationEventHandler = winText.GetComponentInChildren<AnimationEventHandler>();
				_winnerAnimationEventHandler.animationEvent += _HandleWinnerAnimationEvent;
			}
			
			WBTools.SetLayerRecursively (winText, _foregroundLayer);

			if (_gameControllerId == _winningControllerIds[0]) {
				_effectRunner.AddEffect (new MusicStopByTypeEffect ("MUSIC", true));
				_effectRunner.AddEffect (new LocalAudioEffect ("STINGER_WIN"));

				_effectRunner.AddEffect (new MusicPlayEffect ("MUSIC_WIN", "MUSIC"));
			}
			
			_effectRunner.AddEffect (new DelayEffect (0.2f));
			_effectRunner.AddEffect (new WizardCastOtherAnimationEffect (true));
			
			_effectRunner.AddEffect (new WizardSpeechEffect ("CAST_OTHER", false));
			
			_effectRunner.AddEffect (new DelayEffect (0.3f));
			_effectRunner.AddEffect (new WizardCastOtherAnimationEffect (false));
		} else {
			_wizard.Disappear(false);
		}
		
		_OnBaskFinished ();
	}

	/// <summary>
	/// Delay before counting starts. The timer is ticked from UpdateController and released on
	/// Disable.
	/// </summary>
	protected override void _DoBaskEffect () {
		_startTimer = new Timer(_BASK_EFFECT_START_DELAY, false);
		_startTimer.complete += _HandleStartTimerComplete;
	}
	
	/// <summary>
	/// Each frame eases both camera bounds toward their targets at rate deltaTime*1.5. Bottom moves
	/// toward below the floor, minus the camera offset. Top moves toward bottom plus the widest
	/// tower width (at least 10) divided by the aspect, minus the offset, and it stays at least 40
	/// above bottom. For example, width 30, aspect 0.5 and offset 10 give a target of bottom + 50.
	/// </summary>
	protected override void _UpdateCamera () {
		float height = _cameraOffsetModel.value;

		float bottom = Mathf.Lerp(_zoomableCamera.bottom, -_floorFactory.height - height, Time.deltaTime*1.5f);
		float top = Mathf.Lerp(_zoomableCamera.top, (bottom + Mathf.Max(Mathf.Abs(Mathf.Max(_MIN_WIDTH, _widestTowerModel.value)/_zoomableCamera.camera.aspect) - height, _MIN_CAMERA_HEIGHT)), Time.deltaTime*1.5f);

		_zoomableCamera.SetVerticalBounds(top, bottom);
	}

	private float _GetCountNumberOffset (float progress) {
		float height = _zoomableCamera.top - _COUNT_MESSAGE_TARGET_Y - (_targetHeight - _cameraOffsetModel.value + _COUNT_MESSAGE_Y_OFFSET);

		return progress*height;
	}

	/// <summary>
	/// Always shows the winner background. The stars particle spawns only for the inComplete event,
	/// at the count text's local position.
	/// </summary>
	private void _HandleWinnerAnimationEvent (string eventName) {
		_ShowWinnerBackground();

		if (eventName == "inComplete") {
			GameObject winnerStarParticle = ResourceManager.instance.InstantiateByName("WINNER_STARS_PARTICLE", _countText.transform.localPosition, _gameWorldContainer);
			WBTools.SetLayerRecursively (winnerStarParticle, _gameWorldContainer.layer);
		}
	}

	/// <summary>
	/// Runs once: it unsubscribes itself, takes a snapshot of the tower parts, and starts counting
	/// from index 0. When the score and the highest score are both 0, the text is placed at the
	/// height that progress e^0.7 - 1 gives and is styled in its final look right away.
	/// </summary>
	private void _HandleStartTimerComplete (Timer timer) {
		_startTimer.complete -= _HandleStartTimerComplete;

		_towerParts = _tower.towerParts;

		_brickIndex = 0;

		_counting = true;
		_time = 0f;

		float height = _cameraOffsetModel.value;

		float offset = 0f;

		if (_score == 0 && _score == _highestScore) {
			offset = _GetCountNumberOffset(Mathf.Exp(_EXP_MODIFIER)-1);
		}

		_countText = ResourceManager.instance.InstantiateByName("PUZZLE_COUNT_TEXT", new Vector3(0f, _targetHeight - height + _COUNT_MESSAGE_Y_OFFSET + offset), _gameWorldContainer);
		_countTextLabels = _countText.GetComponentsInChildren<TextMeshPro>();

		foreach (TextMeshPro countTextLevel in _countTextLabels) {
			countTextLevel.text = "0";
		}

		if (_score == 0 && _score == _highestScore) {
			this._ShowCountMessageFinalState ();
		}

		WBTools.SetLayerRecursively (_countText, _foregroundLayer);
	}
}
