using System;
using UnityEngine;

/// <summary>
/// ROOF state of a local player who won: a roof drops straight down onto the tower. When it has landed
/// (or fell past the tower) and had a moment to settle, the roof is finished with the tower's height.
/// </summary>
public class LocalRoofController : AbstractRoofController, IWizardInjectable
{
	private const string _DEFAULT_ROOF = "ROOF_01";
	private const float _ROOF_DROP_SPEED = 12f;
	private const float _SETTLE_TIME = 1.5f;

	private string _roofResource;
	private Wizard _wizard;
	private BrickControl _roofControl;
	private Brick _requestedRoof;
	private Timer _settleTimer;
	private bool _winner;
	private bool _roofDone;

	public LocalRoofController(string roofResourceIn = null, bool hideHudOnFinishIn = true, bool cleanupMusicVolumeIn = false) : base(hideHudOnFinishIn, cleanupMusicVolumeIn)
	{
		_roofResource = string.IsNullOrEmpty(roofResourceIn) ? _DEFAULT_ROOF : roofResourceIn;
	}

	public override void Enable(string prevStateName, object data = null)
	{
		// the game controller hands over whether this player reached the roof as a winner (1) or not (0)
		_winner = data == null || Convert.ToInt32(data) != 0;
		_roofDone = false;

		base.Enable(prevStateName, data);
	}

	public override void Disable(string nextStateName)
	{
		_CleanupSettleTimer();
		_CleanupRequestedRoof();
		_CleanupRoofControl();

		if(_currentBrick != null)
		{
			_currentBrick.collisionEnter -= _HandleRoofCollision;
		}

		base.Disable(nextStateName);
	}

	public override void StartGame()
	{
		base.StartGame();

		if(_winner)
		{
			_SpawnRoof();
		}
		else
		{
			_FinishRoof();
		}
	}

	public void SetWizard(AbstractWizard wizard)
	{
		_wizard = wizard as Wizard;
	}

	protected override void _Update()
	{
		if(_roofControl != null)
		{
			_roofControl.Update();
		}

		if(_wizard != null)
		{
			_wizard.Update();
		}

		if(_settleTimer != null)
		{
			_settleTimer.Update();
		}

		// a roof that misses the tower falls out of view
		if(_currentBrick != null && _towerCamera != null)
		{
			float verticalThreshold = _towerCamera.bottom - (_cameraOffsetModel != null ? _cameraOffsetModel.value : 0f);
			if(_currentBrick.top < verticalThreshold)
			{
				Brick lostRoof = _currentBrick;
				lostRoof.collisionEnter -= _HandleRoofCollision;
				_currentBrick = null;
				_CleanupRoofControl();
				_OnRoofPlaced();
				_OnLoseCurrentBrick(lostRoof);
				lostRoof.Remove(false);
				_FinishRoof();
			}
		}
	}

	private void _SpawnRoof()
	{
		DataModelFloat roofDropSpeed = new DataModelFloat();
		roofDropSpeed.value = _ROOF_DROP_SPEED;
		_roofControl = new BrickControl(roofDropSpeed, _gameSetupModel != null ? _gameSetupModel.brickHorizontalMoveLimit : 7f, false);

		Vector3 position = _gameWorldContainer.transform.TransformPoint(new Vector3(0f, GetBrickSpawnHeight()));

		_requestedRoof = new Brick(_roofResource, _brickContainer);
		_requestedRoof.init += _HandleRoofInitialized;
		_OnWorldObjectRequest(_requestedRoof, _roofResource, position, _brickContainer.layer, -1);
	}

	private void _FinishRoof()
	{
		if(_roofDone)
		{
			return;
		}

		_roofDone = true;
		_settleTimer = new Timer(_SETTLE_TIME, false);
		_settleTimer.complete += _HandleSettleTimerComplete;
	}

	private void _CleanupSettleTimer()
	{
		if(_settleTimer != null)
		{
			_settleTimer.complete -= _HandleSettleTimerComplete;
			_settleTimer = null;
		}
	}

	private void _CleanupRequestedRoof()
	{
		if(_requestedRoof != null)
		{
			_requestedRoof.init -= _HandleRoofInitialized;
			_requestedRoof.Remove(false);
			_requestedRoof = null;
		}
	}

	private void _CleanupRoofControl()
	{
		if(_roofControl != null)
		{
			_roofControl.SetBrick(null);
			_roofControl = null;
		}
	}

	private void _HandleRoofInitialized(WorldObject worldObject)
	{
		worldObject.init -= _HandleRoofInitialized;

		if(worldObject != _requestedRoof)
		{
			return;
		}

		_currentBrick = _requestedRoof;
		_requestedRoof = null;

		_currentBrick.gameWorldTransform = _brickContainer.transform;
		_currentBrick.SetTag(TowerPartTags.CURRENT_BRICK);
		_currentBrick.collisionEnter += _HandleRoofCollision;

		if(_roofControl != null)
		{
			_roofControl.SetBrick(_currentBrick);
		}

		if(_brickGuide != null)
		{
			_brickGuide.SetBrick(_currentBrick);
		}

		_OnRoofSpawned(_currentBrick);
	}

	private void _HandleRoofCollision(Brick roof, Collision2D collision)
	{
		roof.collisionEnter -= _HandleRoofCollision;

		_CleanupRoofControl();
		_currentBrick = null;

		if(_brickGuide != null)
		{
			_brickGuide.SetBrick(null);
		}

		roof.SetTag("undefined");
		roof.MakePhysical();
		_tower.AddTowerPart(roof);

		_OnPlaceBrick(roof);
		_OnRoofPlaced();

		_FinishRoof();
	}

	private void _HandleSettleTimerComplete(Timer timer)
	{
		_CleanupSettleTimer();

		_OnRoofFinish(_tower.height);
	}
}
