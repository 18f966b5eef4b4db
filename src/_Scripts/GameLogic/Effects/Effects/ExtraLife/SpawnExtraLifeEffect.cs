/*
 * Spawns a floating extra-life orb above the tower and grants one health point if the orb is
 * triggered. Start places the orb, publishes its position as TARGET_POSITION in the effect pipe
 * and reports complete; after that, FixedUpdate must drive the orb. A trigger plays a life sound
 * on the user's controller, adds one to the health model and refreshes the health view. Both a
 * trigger and the orb's own complete event clean up the orb and finish the effect.
 */
using System;
using UnityEngine;

public class SpawnExtraLifeEffect : AbstractEffect, IEffectPipeInjectable, IGameControllerInjectable, IGameWorldInjectable, IHealthModelInjectable, IInjectable, ITowerInjectable, IUserInjectable, IWizardInjectable, IFixedUpdatable
{
	private const float _Y_OFFSET = 3f;

	private const float _MIN_SPAWN_HEIGHT = 10f;

	private const float _X_OFFSET_MAX = 5f;

	private const float _X_OFFSET_MIN = 3f;

	private Tower _tower;

	private GameObject _gameWorld;

	private EffectPipe _effectPipe;

	private DataModelInt _healthModel;

	private AbstractWizard _wizard;

	private AbstractGameController _gameController;

	private FloatingSpellOrb _extraLife;

	private IUser _user;

	public SpawnExtraLifeEffect() : base(false, null)
	{
	}

	protected override void _Cleanup()
	{
		this._CleanupExtraLife();
	}

	private void _CleanupExtraLife()
	{
		// The null check lets this run again from _Cleanup after completion without acting twice.
		if (this._extraLife != null)
		{
			this._extraLife.init -= new Action<WorldObject>(this._HandleExtraLifeInitialized);
			this._extraLife.complete -= new Action<AbstractFlyingObject>(this._HandleExtraLifeComplete);
			this._extraLife.trigger -= new Action<AbstractFlyingObject>(this._HandleExtraLifeTrigger);
			this._extraLife.Cleanup();
			this._extraLife = null;
		}
	}

	public void SetTower(Tower tower)
	{
		this._tower = tower;
	}

	public void SetGameWorld(GameObject gameWorld)
	{
		this._gameWorld = gameWorld;
	}

	public void SetEffectPipe(EffectPipe effectPipe)
	{
		this._effectPipe = effectPipe;
	}

	public void SetHealthModel(DataModelInt healthModel)
	{
		this._healthModel = healthModel;
	}

	public void SetWizard(AbstractWizard wizard)
	{
		this._wizard = wizard;
	}

	public void FixedUpdate()
	{
		if (this._extraLife != null)
		{
			this._extraLife.FixedUpdate();
		}
	}

	public void SetGameController(AbstractGameController gameController)
	{
		this._gameController = gameController;
	}

	public override AbstractEffect Clone()
	{
		return new SpawnExtraLifeEffect();
	}

	public void SetUser(IUser user)
	{
		this._user = user;
	}

	protected override void _Start()
	{
		float b = -5f;
		// The spawn point is in game-world local space: x = -5 and y = max(tower height, 10) + 3.
		// A tower of height 4 gives y = 13 and a tower of height 20 gives 23; TransformPoint turns
		// the point into a world position.
		float num = Mathf.Max(this._tower.height, 10f);
		Vector3 vector = new Vector3(b, num + 3f, 0f);
		Vector3 position = this._gameWorld.transform.TransformPoint(vector);
		this._extraLife = new FloatingSpellOrb(this._gameWorld);
		// Subscribed before the object is requested, so the handler is already attached when init
		// is raised.
		this._extraLife.init += new Action<WorldObject>(this._HandleExtraLifeInitialized);
		this._extraLife.spellName = "EXTRA_LIFE";
		this._gameController.RequestWorldObject(this._extraLife, "ORB", position, this._gameWorld.layer, -2);
		this._extraLife.complete += new Action<AbstractFlyingObject>(this._HandleExtraLifeComplete);
		this._extraLife.trigger += new Action<AbstractFlyingObject>(this._HandleExtraLifeTrigger);
		this._effectPipe.SetObject("TARGET_POSITION", position);
		this._OnComplete();
	}

	private void _HandleExtraLifeInitialized(WorldObject worldObject)
	{
		worldObject.init -= new Action<WorldObject>(this._HandleExtraLifeInitialized);
		// Unsubscribes itself so the poof is shown only once.
		worldObject.ShowEffect("BRICK_SPAWN_POOF", false);
	}

	private void _HandleExtraLifeComplete(AbstractFlyingObject extraLife)
	{
		this._CleanupExtraLife();
		this._OnFinish();
	}

	private void _HandleExtraLifeTrigger(AbstractFlyingObject extraLife)
	{
		PS4ControllerAudioEffect audioEffect = new PS4ControllerAudioEffect("SFX_LIFE", 1f, 1f, false, false, true, true);
		audioEffect.SetUser(this._user);
		audioEffect.Start();
		this._healthModel.value++;
		if (this._wizard.wizardHUD.healthView != null)
		{
			this._wizard.wizardHUD.healthView.UpdateView();
		}
		this._HandleExtraLifeComplete(extraLife);
	}
}
