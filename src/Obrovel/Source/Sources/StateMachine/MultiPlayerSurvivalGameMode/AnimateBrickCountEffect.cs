using UnityEngine;

/// <summary>
/// Intro of a game with a fixed number of bricks: counts the HUD's bricks-to-place view up from 0 to the brick count,
/// then shows the first brick in the next brick view and hands it to the game as its next brick.
/// With waitUntilComplete it completes when the count is done, otherwise at once; playAudio ticks on every count.
/// </summary>
public class AnimateBrickCountEffect : AbstractEffect, IGameDataInjectable, IHUDInjectable, IInjectable, IUpdatable {

	private const float _COUNT_TIME = 1f;
	private const float _MAX_COUNT_INTERVAL = 0.1f;

	private DataModelString _nextBrickModel;
	private int _brickCount;
	private bool _waitUntilComplete;
	private bool _playAudio;

	private AbstractHUD _hud;
	private GameData _gameData;
	private BricksToPlaceView _bricksToPlaceView;

	private float _countInterval;
	private float _time;
	private int _count;
	private bool _counting;

	public AnimateBrickCountEffect(DataModelString nextBrickModel, int brickCount, bool waitUntilComplete = false, bool playAudio = false) : base(false, null) {
		_nextBrickModel = nextBrickModel;
		_brickCount = brickCount;
		_waitUntilComplete = waitUntilComplete;
		_playAudio = playAudio;
	}

	public void SetHud(AbstractHUD hud) {
		_hud = hud;
	}

	public void SetGameData(GameData gameData) {
		_gameData = gameData;
	}

	public override AbstractEffect Clone() {
		return new AnimateBrickCountEffect(_nextBrickModel, _brickCount, _waitUntilComplete, _playAudio);
	}

	public void Update() {
		if (!_counting) {
			return;
		}

		_time += Time.deltaTime;

		while (_counting && _time >= _countInterval) {
			_time -= _countInterval;
			_count++;
			_ShowCount();

			if (_count >= _brickCount) {
				_CountDone();
			}
		}
	}

	protected override void _Start() {
		if (_hud != null) {
			_bricksToPlaceView = _hud.GetView<BricksToPlaceView>();
		}

		_count = 0;
		_time = 0f;

		if (_bricksToPlaceView == null || _brickCount <= 0) {
			_count = _brickCount;
			_CountDone();
			return;
		}

		_countInterval = Mathf.Min(_MAX_COUNT_INTERVAL, _COUNT_TIME / _brickCount);
		_bricksToPlaceView.ForceShowValue(0);
		_counting = true;

		if (!_waitUntilComplete) {
			_OnComplete();
		}
	}

	private void _ShowCount() {
		_bricksToPlaceView.ForceShowValue(_count);

		if (_playAudio) {
			float progress = (float)_count / _brickCount;
			new LocalAudioEffect("SFX_BRICK_COUNT", 1f, 0f, 1f + progress * 0.5f).Start();
		}
	}

	private void _CountDone() {
		_counting = false;

		if (_nextBrickModel != null && !string.IsNullOrEmpty(_nextBrickModel.value)) {
			NextBrickView nextBrickView = _hud != null ? _hud.GetView<NextBrickView>() : null;
			if (nextBrickView != null) {
				nextBrickView.ForceShowBrick(_nextBrickModel.value);
			}

			if (_gameData != null) {
				_gameData.nextBrick.value = _nextBrickModel.value;
			}
		}

		if (!_completed) {
			_OnComplete();
		}
		_OnFinish();
	}
}
