/*
 * Queues the multiplayer survival intro on the effect runner. Unless the intro is skipped, it
 * zeroes each HUD's bricks-to-place display, shows every HUD, picks a first brick for each player,
 * animates each player's brick count, and then pauses briefly. In both cases the last queued
 * effect changes the state machine to COUNTDOWN. The setters fill per-player lists and ignore
 * duplicate instances. Enable pairs these lists by index, so HUDs, pickers, game data and game
 * models must be injected in the same player order and in matching numbers before Enable runs.
 */
using UnityEngine;
using System.Collections.Generic;

class MultiPlayerSurvivalGameModeIntroController : GameModeIntroController, IBrickPickerInjectable, IGameDataInjectable, IGameModelInjectable, IHUDInjectable, IInjectable {

	private const float _DELAY = 0.3f;

	private bool _skipIntroduction;
	private List<AbstractHUD> _huds;
	private List<IBrickPicker> _brickPickers;
	private List<DataModelInt> _brickLeftModels;
	private List<DataModelString> _nextBrickModels;
	private List<GameData> _gameData;

	public MultiPlayerSurvivalGameModeIntroController (bool skipIntroduction = false) {
		_skipIntroduction = skipIntroduction;
		_huds = new List<AbstractHUD>();
		_brickPickers = new List<IBrickPicker>();
		_brickLeftModels = new List<DataModelInt>();
		_nextBrickModels = new List<DataModelString>();
		_gameData = new List<GameData>();
	}

	public override void Enable (string prevStateName, object data = null) {
		base.Enable(prevStateName, data);

		if (!_skipIntroduction) {
			for (int i = 0; i < _huds.Count; i++) {
				AbstractHUD hud = _huds[i];
				// HUDs without a BricksToPlaceView are left as they are; the rest start from 0 so
				// the count animation has a starting point.
				BricksToPlaceView view = hud.GetView<BricksToPlaceView>();
				if (view != null) {
					view.ForceShowValue(0);
				}
			}

			// Every player's animation starts from the first player's BRICK_LEFT value, so an
			// empty model list throws here.
			int initStartBrickCount = _brickLeftModels[0].value;
			for (int i = 0; i < _huds.Count; i++) {
				// Only the last index gets the callback flag; with three players only i == 2
				// passes true.
				bool shouldCallback = i == _brickLeftModels.Count-1;
				HudShowEffect aShowEffect = new HudShowEffect(shouldCallback);
				aShowEffect.SetHud(_huds[i]);
				_effectRunner.AddEffect(aShowEffect);
			}

			for (int i = 0; i < _brickLeftModels.Count; i++) {
				// The first brick is chosen and written into NEXT_BRICK before the effect that
				// takes this model is built.
				_nextBrickModels[i].value = _brickPickers[i].ChooseBrick();
				bool shouldCallback = i == _brickLeftModels.Count-1;
				AnimateBrickCountEffect animateBrickCountEffect = new AnimateBrickCountEffect(_nextBrickModels[i], initStartBrickCount, shouldCallback, shouldCallback);
				animateBrickCountEffect.SetHud(_huds[i]);
				animateBrickCountEffect.SetGameData(_gameData[i]);
				_effectRunner.AddEffect(animateBrickCountEffect);
			}

			// Pauses 0.3 seconds after the count animations, before the state change is queued.
			_effectRunner.AddEffect(new DelayEffect(_DELAY));
		}

		_effectRunner.AddEffect(new DelegateEffect(_GotoCountdownState));
	}

	public void SetBrickPicker (IBrickPicker brickPicker) {
		// Skipping an instance that is already listed keeps the index pairing with the other
		// per-player lists intact.
		if (!_brickPickers.Contains(brickPicker)) {
			_brickPickers.Add(brickPicker);
		}
	}

	public void SetHud (AbstractHUD hud) {
		if (!_huds.Contains(hud)) {
			_huds.Add(hud);
		}
	}

	public void SetGameData (GameData gameData) {
		if (!_gameData.Contains(gameData)) {
			_gameData.Add(gameData);
		}
	}

	public void SetGameModel (GameModel gameModel) {
		// Each game model adds its own BRICK_LEFT and NEXT_BRICK entry; the list position follows
		// the order in which SetGameModel is called.
		DataModelInt brickLeftModel = gameModel.GetDataModel<DataModelInt>("BRICK_LEFT");
		DataModelString nextBrickModel = gameModel.GetDataModel<DataModelString>("NEXT_BRICK");
		if (!_brickLeftModels.Contains(brickLeftModel)) {
			_brickLeftModels.Add(brickLeftModel);
		}
		if (!_nextBrickModels.Contains(nextBrickModel)) {
			_nextBrickModels.Add(nextBrickModel);
		}
	}

	private void _GotoCountdownState () {
		((StateMachineFlowController)_stateFlowController).stateMachine.ChangeState("COUNTDOWN");
	}

}
