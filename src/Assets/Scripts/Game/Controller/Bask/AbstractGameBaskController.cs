/*
 * Runs the end-of-round "bask" phase. When enabled it reads tower heights from BaskStateData and
 * keeps the highest one, may hide the HUD, and lets a subclass queue effects on the shared
 * EffectRunner through _DoBaskEffect. Each frame UpdateController advances the effect runner,
 * tower and wizard, then eases the camera so the end text and the floor stay in view. Just before
 * each effect starts, the preStart handler passes it to InjectionUtil with this controller as
 * injector, so the Set* references must be assigned before Enable. Subclasses raise baskFinished
 * through _OnBaskFinished when their sequence is done.
 */
using System;
using System.Linq;
using UnityEngine;

public abstract class AbstractGameBaskController : AbstractStateController, IBackgroundsInjectable, IFloorFactoryInjectable, IForegroundLayerInjectable, IGameWorldInjectable, IHUDInjectable, IInjectable, IInjector, ITowerInjectable, IWizardInjectable, IZoomableCameraInjectable
{
	public event Action baskFinished;

	/// <summary>
	/// Used as the lerp factor in _UpdateCamera: each frame the camera covers Time.deltaTime * 1.5
	/// of the remaining distance to its target.
	/// </summary>
	protected const float _CAMERA_LERP_SPEED = 1.5f; // PerSecond

	protected EffectRunner _effectRunner;
	protected AbstractHUD _hud;
	protected float[] _towerValues;
	protected ZoomableCamera _zoomableCamera;
	protected Wizard _wizard;
	protected GameObject _gameWorldContainer;
	protected Tower _tower;
	protected int _foregroundLayer;
	protected FloorFactory _floorFactory;
	protected AbstractBackground[] _backgrounds;
	/// <summary>
	/// Largest value in _towerValues. Enable starts it at 0, so all-negative heights leave it at 0,
	/// and it stays unchanged when Enable gets no BaskStateData.
	/// </summary>
	protected float _highestTowerValue;
	private bool _hideHudOnFinish;
	private bool _hasRoof;
	protected bool _useBrickFlash;
	protected bool _useRoofBounceBack;

	/// <summary>
	/// Applied in _GetEndTextPos only when the wizard is not the winner and the controller was
	/// built with a roof.
	/// </summary>
	private const float _ROOF_FAILED_OFFSET = -2; // Offset when the wizard didn't reach the top of the tower
	private const float _WINNER_MESSAGE_TOWER_OFFSET = 10;
	private const float _WINNER_MESSAGE_TOP_OFFSET = 4; // The offset of the WINNER text from the top of the camera

	public AbstractGameBaskController(bool hideHudOnFinish = true, bool hasRoof = true, bool useBrickFlash = false, bool useRoofBounceBack = false)
	{
		_useBrickFlash = useBrickFlash;
		_useRoofBounceBack = useRoofBounceBack;
		_effectRunner = new EffectRunner();
		_hideHudOnFinish = hideHudOnFinish;
		_hasRoof = hasRoof;
	}

	public override void Enable(string prevStateName, object data = null)
	{
		// Without BaskStateData the previous _towerValues and _highestTowerValue stay in place.
		// Example: heights {12, 30, 18} give 30.
		if(data != null && data is BaskStateData)
		{
			_towerValues = (data as BaskStateData).towerValues;
			_highestTowerValue = 0;
			
			foreach(float height in _towerValues)
			{
				if(height > _highestTowerValue)
				{
					_highestTowerValue = height;
				}
			}
		}
		
		// The HUD is hidden before base.Enable runs and before any effect is queued.
		if(_hud != null && _hideHudOnFinish && !Settings.debug.showHudAtEnd)
		{
			_hud.Hide(false);
		}
		
		base.Enable(prevStateName, data);

		// Subscribed before _DoBaskEffect so the first queued effect is already injected. Disable
		// removes the handler, so matched Enable/Disable pairs never stack subscriptions.
		_effectRunner.preStart += _HandlePreStart;
		
		_DoBaskEffect();
	}

	public override void Disable(string nextStateName)
	{
		if(_effectRunner != null)
		{
			// Pending effects are cleared before the preStart handler is removed.
			_effectRunner.Clear();
			_effectRunner.preStart -= _HandlePreStart;
		}

		base.Disable(nextStateName);
	}

	public void SetHud(AbstractHUD hud)
	{
		_hud = hud;
	}
	
	public void SetZoomableCamera(ZoomableCamera zoomableCamera)
	{
		_zoomableCamera = zoomableCamera;
	}
	
	public void SetFloorFactory(FloorFactory floorFactory)
	{
		_floorFactory = floorFactory;
	}
	
	public void SetWizard(AbstractWizard wizard)
	{
		_wizard = (Wizard) wizard;
	}
	
	public void SetGameWorld(GameObject gameWorldContainer)
	{
		_gameWorldContainer = gameWorldContainer;
	}
	
	public void SetTower(Tower tower)
	{
		_tower = tower;
	}
	
	public void SetForegroundLayer(int foregroundLayer)
	{
		_foregroundLayer = foregroundLayer;
	}

	public void SetBackgrounds(AbstractBackground[] backgrounds)
	{
		_backgrounds = backgrounds;
	}
	
	/// <summary>
	/// Hands shared references to any object according to the interfaces it implements. One object
	/// can match several checks and receive several values. The ICameraInjectable case dereferences
	/// _zoomableCamera and the animation-controller case dereferences _wizard, so both must be set
	/// first.
	/// </summary>
	public virtual void Inject(IInjectable injectable)
	{
		// Inject this
		if(injectable is ITowerInjectable)
		{
			((ITowerInjectable)injectable).SetTower(_tower);
		}
		
		if(injectable is ICameraInjectable)
		{
			((ICameraInjectable)injectable).SetCamera(_zoomableCamera.camera);
		}
		
		if(injectable is IZoomableCameraInjectable)
		{
			((IZoomableCameraInjectable)injectable).SetZoomableCamera(_zoomableCamera);
		}
		
		if(injectable is IWizardInjectable)
		{
			((IWizardInjectable)injectable).SetWizard(_wizard);
		}

		if(injectable is IWizardAnimationControllerInjectable)
		{
			((IWizardAnimationControllerInjectable)injectable).SetWizardAnimationController(_wizard.animationController);
		}

		if(injectable is IHUDInjectable)
		{
			((IHUDInjectable)injectable).SetHud(_hud);
		}
	}

	public override void UpdateController()
	{
		if(_effectRunner != null)
		{
			_effectRunner.Update();
		}
		
		if(_tower != null)
		{
			_tower.Update();
		}
		
		if(_wizard != null)
		{
			_wizard.Update();
		}
		
		_UpdateCamera();
	}

	protected virtual void _UpdateCamera()
	{
		// Worked example: highest tower 30 with a winning wizard gives end text y 40 and a target
		// top of 44. With floor height 10 the bottom 54 is divided by 0.9 to give 60, and the top
		// becomes 60 - 10 = 50.
		float cameraTopOffset = _GetEndTextPos().y + _WINNER_MESSAGE_TOP_OFFSET;
		float cameraBottom = cameraTopOffset + _floorFactory.height;
		cameraBottom /= 0.9f;
		cameraTopOffset = cameraBottom - _floorFactory.height;

		float newCameraY = Mathf.Lerp(_zoomableCamera.top, cameraTopOffset , Time.deltaTime * _CAMERA_LERP_SPEED);
		// The bottom eases toward minus the floor height, at the same rate as the top.
		float newCameraBottom = Mathf.Lerp(_zoomableCamera.bottom, -_floorFactory.height, Time.deltaTime * _CAMERA_LERP_SPEED);

		const float minHeight = 41.53846f;

		// If the eased span is smaller than minHeight, the top is raised to bottom + minHeight so
		// the view never gets shorter than that.
		if(newCameraY - newCameraBottom < minHeight)
		{
			newCameraY = newCameraBottom + minHeight;
		}
		
		_zoomableCamera.SetVerticalBounds(newCameraY, newCameraBottom);
	}

	protected void _OnBaskFinished()
	{
		if(baskFinished != null)
		{
			baskFinished();
		}
	}

	protected virtual void _DoBaskEffect()
	{
	}

	/// <summary>
	/// Calls ShowWinner on every winner or loser highlight background. Other background types are
	/// skipped, and a null array does nothing.
	/// </summary>
	protected void _ShowWinnerBackground()
	{
		if(_backgrounds != null)
		{
			foreach(AbstractBackground background in _backgrounds)
			{
				if(background is WinnerHighlightBackground)
				{
					((WinnerHighlightBackground) background).ShowWinner();
				}
				
				if(background is LoserHighlightBackground)
				{
					((LoserHighlightBackground) background).ShowWinner();
				}
			}
		}
	}

	/// <summary>
	/// Example: highest tower 25 with a losing wizard and a roof gives y = 25 + 10 - 2 = 33; a
	/// winner gives 35. Negative heights count as 0. Needs _wizard to be set.
	/// </summary>
	protected Vector3 _GetEndTextPos()
	{
		return new Vector3(0, Mathf.Max(_highestTowerValue, 0) + _WINNER_MESSAGE_TOWER_OFFSET + (!_wizard.winner && _hasRoof ? _ROOF_FAILED_OFFSET : 0));
		
	}

	private void _HandlePreStart(AbstractEffect effect)
	{
		InjectionUtil.InjectEffect(this, effect);
	}
}
