/*
 * Runs the finish state after play. Enable hides the wizard, shows a finish message when health is
 * zero or a subclass forces it, gives each tower brick without a laser modifier a delayed
 * PetrifyBrickModifier, and may hide the HUD. UpdateController keeps the tower camera, tower,
 * wizard and brick effects running and pins the message above the tower top. Disable sends the
 * message its "moveOut" animator trigger. All references arrive through the Set* injectables
 * before Enable.
 */
using System;
using UnityEngine;



/// <summary>
/// Game finish controller.
/// </summary>
public class GameFinishController : AbstractStateController,
									IBrickEffectContainerInjectable, 
									IFinishMessageResourceIdInjectable, 
									IForegroundLayerInjectable, 
									IGameWorldInjectable, 
									IHUDInjectable,
									IHealthModelInjectable,
									IInjectable, 
									ITowerCameraInjectable, 
									ITowerInjectable, 
									IWizardInjectable,
									IWorldIdInjectable
{
	protected string _finishMessageResourceId;
	protected AbstractTowerCamera _towerCamera;
	protected Tower _tower;

	protected AbstractHUD _hud;

	private Wizard _wizard;
	private BrickEffectContainer _brickEffectContainer;
	private int _foregroundLayer;
	private GameObject _gameWorldContainer;
	protected GameObject _finishMessage;
	protected bool _hideWizardOnFinish;
	/// <summary>
	/// When true, Enable applies the delayed petrify modifiers.
	/// </summary>
	protected bool _petrifyOnFinish;

	private int _worldID;
	private DataModelInt _healthModel;
	
	private const float _FINISH_MESSAGE_Y_OFFSET = 10;
	
	public bool hideHudOnFinish
	{
		get;
		protected set;
	}
	
	/// <summary>
	/// Lets a subclass show the finish message even when health is not zero.
	/// </summary>
	protected bool _forceFinishMessage;

	public GameFinishController(bool hideWizardOnFinish = true, bool petrifyOnFinish = true, bool hideHudOnFinishIn = true)
	{
		_hideWizardOnFinish = hideWizardOnFinish;
		_petrifyOnFinish = petrifyOnFinish;
		hideHudOnFinish = hideHudOnFinishIn;
	}

	/// <summary>
	/// True between Enable and Disable.
	/// </summary>
	protected bool _enabled;

	public override void Enable(string prevStateName, object data = null)
	{
		_HideWizard();
		_ShowFinishMessage();

		if(_petrifyOnFinish)
		{
			// Only Brick parts are affected, and bricks carrying a LaserBrickModifier are skipped.
			foreach(TowerPart towerPart in _tower.towerParts)
			{
				if(towerPart is Brick)
				{
					Brick brick = (Brick)towerPart;
					
					if(!brick.HasModifier<LaserBrickModifier>())
					{
						PetrifyBrickModifier petrifyBrickModifier = new PetrifyBrickModifier(true, true);
						petrifyBrickModifier.SetWorldId(_worldID);
						// The delay is a random 0.05–0.1 plus y / 40, so higher bricks go later: a
						// brick at y 20 gets 0.55–0.6.
						brick.ApplyModifier(new DelayedModifier(petrifyBrickModifier, UnityEngine.Random.Range(.05f, .1f) + towerPart.y / 40));
					}
				}
			}
		}
		
		if(_hud != null && hideHudOnFinish && !Settings.debug.showHudAtEnd)
		{
			_hud.Hide(false);
		}

		_enabled = true;
	}

	public override void Disable(string nextStateName)
	{
		base.Disable(nextStateName);
		
		_enabled = false;
		
		if(_finishMessage != null)
		{
			// Requires the message to have an Animator somewhere in its children.
			_finishMessage.GetComponentInChildren<Animator>().SetTrigger("moveOut");
		}
	}

	public void SetTower(Tower tower)
	{
		_tower = tower;
	}

	public void SetTowerCamera(AbstractTowerCamera towerCamera)
	{
		_towerCamera = towerCamera;
	}

	public void SetHud(AbstractHUD hud)
	{
		_hud = hud;
	}

	public void SetForegroundLayer(int foregroundLayer)
	{
		_foregroundLayer = foregroundLayer;
	}

	public void SetGameWorld(GameObject gameWorldContainer)
	{
		_gameWorldContainer = gameWorldContainer;
	}

	public void SetWizard(AbstractWizard wizard)
	{
		_wizard = (Wizard) wizard;
	}

	public void SetFinishMessageResourceId(string finishMessageResourceId)
	{
		_finishMessageResourceId = finishMessageResourceId;
	}

	public void SetBrickEffectContainer(BrickEffectContainer brickEffectContainer)
	{
		_brickEffectContainer = brickEffectContainer;
	}
	
	public override void UpdateController()
	{
		_towerCamera.Update();
		_tower.Update();
		
		if(_wizard != null)
		{
			_wizard.Update();
		}

		if(_brickEffectContainer != null)
		{
			_brickEffectContainer.Update();
		}
		
		if(_finishMessage != null)
		{
			// The message follows the tower height every frame, staying 10 units above the top.
			_finishMessage.transform.localPosition = new Vector3(0, _tower.height + _FINISH_MESSAGE_Y_OFFSET);
		}
	}

	public void SetWorldId(int worldID)
	{
		_worldID = worldID;
	}

	public void SetHealthModel(DataModelInt healthModel)
	{
		_healthModel = healthModel;
	}
	
	protected void _HideWizard()
	{
		if(_hideWizardOnFinish)
		{
			_wizard.Disappear(false);	
		}
	}
	
	protected void _ShowFinishMessage()
	{
		// Creates the message at most once, and only when a resource id was injected.
		if(_finishMessage == null && _finishMessageResourceId != null)
		{
			// Only a health value of exactly 0 counts. Without a health model, the message appears
			// only when _forceFinishMessage is set.
			if((null != _healthModel && _healthModel.value == 0) || _forceFinishMessage)
			{
				_finishMessage = Singleton<ResourceManager>.instance.InstantiateByName(_finishMessageResourceId, new Vector3(0, _tower.height + _FINISH_MESSAGE_Y_OFFSET), _gameWorldContainer);
				WBTools.SetLayerRecursively(_finishMessage, _foregroundLayer);
			}
		}
	}
}
