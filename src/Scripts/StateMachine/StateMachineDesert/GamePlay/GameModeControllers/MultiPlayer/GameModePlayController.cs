/*
 * Base play state for a match. On entry it queues a HUD-show effect cloned per game controller and
 * starts the game of every non-null controller. Each frame, and before each brick spawn from a
 * registered gameplay controller, it runs the overridable rule check. Countdowns are tracked per
 * controller in an ordered dictionary. A controller that has a running countdown, or has already
 * finished one, cannot start another. When a countdown finishes, its controller moves to the
 * finished list and countDownComplete fires. On disable, the overridable rank update runs and
 * running countdowns are detached and cleaned up.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;

public class GameModePlayController : AbstractGameModeController, IGamePlayControllerInjectable {

	public event Action<AbstractGameController> countDownComplete;
	public event Action<AbstractGameController> countDownStarted;
	public event Action<AbstractGameController> countDownAborted;

	protected const int _RANK_1 = 1;
	protected const int _RANK_2 = 2;
	
	protected DataModelFloat _highestTowerModel;
	protected DataModelFloat _lowestTowerModel;
	
	private EffectRunner _effectRunner;
	
	private List<AbstractGamePlayController> _gamePlayControllers = new List<AbstractGamePlayController>();

	/// <summary>
	/// Maps each game controller to its running CountDownEffect. Insertion order is kept, so the
	/// first value is the oldest countdown still running.
	/// </summary>
	protected OrderedDictionary _countDownEffects = new OrderedDictionary();
	/// <summary>
	/// Controllers whose countdown reached its end. This class only adds to the list, so a
	/// controller in it cannot start another countdown.
	/// </summary>
	protected List<AbstractGameController> _gameControllersWithCountDownFinished = new List<AbstractGameController>();

	protected bool _countingDown {
		get {
			return _countDownEffects.Count > 0;
		}
	}

	public GameModePlayController(DataModelFloat highestTowerModel, DataModelFloat lowestTowerModel) {
		_highestTowerModel = highestTowerModel;
		_lowestTowerModel = lowestTowerModel;
	}
	
	public override void Enable (string prevStateName, object data = null) {
		_effectRunner = new EffectRunner();

		// Each controller gets its own clone of the HUD effect, with that controller's
		// dependencies injected, and all clones run in parallel.
		_effectRunner.AddEffect (new ParallelEffect (_CreateControllerEffects(new HudShowEffect (false))));
		
		foreach (AbstractGameController gameController in _gameControllers) {
			if(gameController!=null) {
				gameController.StartGame ();
			}
		}
	}

	public override void Disable (string nextStateName) {
		base.Disable (nextStateName);

		_UpdateMatchRank();

		// Countdowns are cleaned up here without being removed from the dictionary and without
		// raising any event.
		foreach (CountDownEffect countDownEffect in _countDownEffects.Values) {
			countDownEffect.finish -= _HandleCountDownFinish;
			countDownEffect.Cleanup ();
		}
	}

	public override void Cleanup () {

		// Detaches from every gameplay controller that was registered through
		// SetGamePlayController.
		foreach (AbstractGamePlayController gamePlayController in _gamePlayControllers) {
			gamePlayController.preSpawnBrick -= _HandlePreBrickSpawn;
		}

		base.Cleanup ();
	}
	
	public override void UpdateController () {
		_CheckGamePlayRules ();
	}

	public void SetGamePlayController (AbstractGamePlayController gamePlayController) {
		_gamePlayControllers.Add (gamePlayController);

		gamePlayController.preSpawnBrick += _HandlePreBrickSpawn;
	}
	
	/// <summary>
	/// Returns one clone of source for each entry in _gameControllers, in the same order, each
	/// injected with its own controller. For example, three controllers give an array of three
	/// clones.
	/// </summary>
	private AbstractEffect[] _CreateControllerEffects(AbstractEffect source) {
		AbstractEffect[] effects = new AbstractEffect[_gameControllers.Count];

		for (int i = 0; i<_gameControllers.Count; i++) {
			AbstractEffect clone = source.Clone();
			AbstractGameController gameController = _gameControllers[i];

			InjectionUtil.InjectEffect (gameController, clone);

			effects[i] = clone;
		}

		return effects;
	}

	/// <summary>
	/// Does nothing if the controller already has a running countdown or has finished one.
	/// Otherwise it builds the countdown for the user bound to the controller's id and registers
	/// it. It then attaches the finish handler, positions the countdown, hands it to the controller
	/// to run, and announces it through countDownStarted.
	/// </summary>
	protected virtual void _StartCountDown(AbstractGameController gameController, bool affectMusicVolume = true, bool useControllerSounds = true) {
		if (!_countDownEffects.Contains(gameController) && !_gameControllersWithCountDownFinished.Contains(gameController)) {
			CountDownEffect countDownEffect = new CountDownEffect(UserManager.instance.GetUserByControllerId(gameController.id), affectMusicVolume);
			_countDownEffects[gameController] = countDownEffect;
			InjectionUtil.InjectEffect (gameController, countDownEffect);

			countDownEffect.finish += _HandleCountDownFinish;

			_SetCountdownPosition (countDownEffect);

			gameController.AddEffect(countDownEffect);
			
			_OnCountDownStarted(gameController);
		}
	}

	/// <summary>
	/// Subclasses can override this to place the countdown elsewhere; the base always uses rank 1.
	/// </summary>
	protected virtual void _SetCountdownPosition(CountDownEffect countDownEffect) {
		countDownEffect.UpdatePosition(_RANK_1);
	}
	
	/// <summary>
	/// Removes and cleans up the controller's countdown if there is one. Only an abort, where
	/// countdownFinished is false, raises countDownAborted. If that abort leaves no countdowns,
	/// music volume is tweened back to 1 over 0.5. A normal finish does not restore the volume
	/// here.
	/// </summary>
	protected void _StopCountDown(AbstractGameController gameController, bool countdownFinished = false) {
		if (_countDownEffects.Contains(gameController)) {
			CountDownEffect countDownEffect = (CountDownEffect)_countDownEffects[gameController];

			countDownEffect.finish -= _HandleCountDownFinish;
			countDownEffect.Cleanup();
			
			_countDownEffects.Remove(gameController);

			if (!countdownFinished) {
				_OnCountDownAborted (gameController);

				if (_countDownEffects.Count == 0) {
					AudioManager.instance.TweenMusicVolume (1f, 0.5f);
				}
			}
		}

		// Whether or not anything was removed, the oldest remaining countdown is moved to the rank
		// 1 position. The break limits this to the first value.
		foreach (CountDownEffect countDownEffect in _countDownEffects.Values) {
			countDownEffect.UpdatePosition(_RANK_1);
			break;
		}
	}

	/// <summary>
	/// Hook that runs every frame and before each brick spawn; it is empty in the base.
	/// </summary>
	protected virtual void _CheckGamePlayRules () {
	}
	
	/// <summary>
	/// Hook called on Disable to assign match ranks, starting from the given rank; it is empty in
	/// the base.
	/// </summary>
	protected virtual void _UpdateMatchRank (int rank = _RANK_1) {
	}
	
	protected void _OnCountDownComplete(AbstractGameController gameController) {
		if (countDownComplete != null) {
			countDownComplete(gameController);
		}
	}

	protected void _OnCountDownStarted(AbstractGameController gameController) {
		if (countDownStarted != null) {
			countDownStarted (gameController);
		}
	}

	protected void _OnCountDownAborted(AbstractGameController gameController) {
		if (countDownAborted != null) {
			countDownAborted (gameController);
		}
	}

	/// <summary>
	/// Finds the controller that owns the finished effect by comparing references. It records that
	/// controller as finished, removes its countdown without taking the abort path, and raises
	/// countDownComplete. The loop must break right after _StopCountDown, because that call removes
	/// an entry from the dictionary being enumerated, and going on enumerating after that change
	/// would throw.
	/// </summary>
	protected void _HandleCountDownFinish(AbstractEffect effect) {
		effect.finish -= _HandleCountDownFinish;

		foreach (AbstractGameController gameController in _countDownEffects.Keys) {
			if (_countDownEffects[gameController] == (object)effect) {
				
				if (!_gameControllersWithCountDownFinished.Contains(gameController)) {
					_gameControllersWithCountDownFinished.Add (gameController);
				}
				
				_StopCountDown (gameController, true);
				
				_OnCountDownComplete (gameController);
				
				break;
			}
		}
	}

	private void _HandlePreBrickSpawn() {
		_CheckGamePlayRules ();
	}
}
