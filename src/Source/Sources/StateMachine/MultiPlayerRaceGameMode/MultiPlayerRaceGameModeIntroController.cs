/*
 * Queues the multiplayer race intro. When the intro is not skipped and a finish-line background
 * was injected, it waits, pans every camera up toward the target height, waits again and pans
 * every camera back down. It then adds a short delay and finally changes the state machine to
 * COUNTDOWN. Cameras are kept in injection order without a duplicate check, and the background is
 * found by its type.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiPlayerRaceGameModeIntroController : GameModeIntroController, IBackgroundsInjectable, IInjectable, IZoomableCameraInjectable {

	private const float _CAMERA_OFFSET = 17.0f;

	private const float _MOVE_UP_DELAY = 0.5f;
	private const float _MOVE_UP_TIME = 0.8f;
	private const float _MOVE_DOWN_DELAY = 0.5f;
	private const float _MOVE_DOWN_TIME = 0.386f;

	private bool _skipIntroduction;
	private List<ZoomableCamera> _zoomableCameras;
	private DataModelFloat _targetHeightModel;

	private FinishLineBackground _finishLineBackground;

	public MultiPlayerRaceGameModeIntroController (DataModelFloat targetHeightModel, bool skipIntroduction = false) {
		_skipIntroduction = skipIntroduction;
		_targetHeightModel = targetHeightModel;
		_zoomableCameras = new List<ZoomableCamera>();
	}

	public override void Enable (string prevStateName, object data = null) {
		base.Enable(prevStateName, data);

		if (!_skipIntroduction) {
			// Without a finish line, no camera movement is queued; only the delay and the state
			// change remain.
			if (_finishLineBackground != null) {
				_effectRunner.AddEffect(new DelayEffect(_MOVE_UP_DELAY));
				for (int i = 0; i < _zoomableCameras.Count; i++) {
					bool shouldCallback = i == _zoomableCameras.Count-1;
					// The pan height is the target minus 17, floored at 0: a target of 40 pans to
					// 23, while a target of 10 pans to 0. Only the last camera's effect gets the
					// callback flag.
					_effectRunner.AddEffect(new MoveCameraUpEffect(_zoomableCameras[i], Mathf.Max(0.0f, _targetHeightModel.value - _CAMERA_OFFSET), shouldCallback, _MOVE_UP_TIME));
				}

				_effectRunner.AddEffect(new DelayEffect(_MOVE_DOWN_DELAY));
				for (int i = 0; i < _zoomableCameras.Count; i++) {
					// Every down pan uses a false callback flag and the same 0.386-second
					// duration.
					_effectRunner.AddEffect(new MoveCameraDownEffect(_zoomableCameras[i], false, _MOVE_DOWN_TIME));
				}
			}
		}

		if (!_skipIntroduction) {
			_effectRunner.AddEffect(new DelayEffect(0.2f));
		}
		_effectRunner.AddEffect(new DelegateEffect(_GotoCountdownState));
	}

	public void SetZoomableCamera (ZoomableCamera zoomableCamera) {
		_zoomableCameras.Add(zoomableCamera);
	}

	public void SetBackgrounds (AbstractBackground[] backgrounds) {
		foreach (AbstractBackground backgroundScenery in backgrounds) {
			// If several finish-line backgrounds are passed, the last one wins.
			if (backgroundScenery is FinishLineBackground) {
				_finishLineBackground = backgroundScenery as FinishLineBackground;
			}
		}
	}

	private void _GotoCountdownState () {
		((StateMachineFlowController)_stateFlowController).stateMachine.ChangeState("COUNTDOWN");
	}

}
