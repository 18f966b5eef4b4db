using UnityEngine;

/// <summary>
/// GAME state of a player who plays in another game of an online match. The bricks are spawned, moved, placed
/// and lost by the other game; their network objects (NetworkBrick) report here, so this controller keeps the
/// falling brick, the counts and the events of the player the same way a local player's controller does.
/// </summary>
public class RemoteGamePlayController : AbstractGamePlayController, INetPlayerInjectable, IWizardInjectable
{
	private AbstractWizard _wizard;
	private WizardHUD _wizardHUD;
	private NetPlayer _netPlayer;
	private bool _paused;

	public RemoteGamePlayController(bool cleanupMusicVolume = true) : base(cleanupMusicVolume)
	{
	}

	public NetPlayer netPlayer
	{
		get { return _netPlayer; }
	}

	public override void Enable(string prevStateName, object data = null)
	{
		if (_hud != null)
		{
			_hud.Show(false);
		}

		base.Enable(prevStateName, data);
	}

	public override void Disable(string nextStateName)
	{
		// the falling brick belongs to the other game, which removes it itself
		_currentBrick = null;

		if (_wizardHUD != null)
		{
			_wizardHUD.Hide();
			_wizardHUD = null;
		}

		base.Disable(nextStateName);
	}

	public void SetNetPlayer(NetPlayer netPlayer)
	{
		_netPlayer = netPlayer;
	}

	public void SetWizard(AbstractWizard wizard)
	{
		_wizard = wizard;
	}

	public void Pause()
	{
		_paused = true;
	}

	public void Resume()
	{
		_paused = false;
	}

	/// <summary>A brick of this player came in over the network: it is the player's falling brick now.</summary>
	public void SetSpawnedBrick(Brick brick)
	{
		_currentBrick = brick;

		if (_brickGuide != null && _initialized)
		{
			_brickGuide.SetBrick(brick);
		}

		_gameData.bricksSpawned.value++;
		_OnBrickSpawned(brick);
	}

	/// <summary>The other game placed a brick of this player on its tower.</summary>
	public void SetBrickPlaced(Brick brick)
	{
		if (brick == _currentBrick)
		{
			_currentBrick = null;

			if (_brickGuide != null && _initialized)
			{
				_brickGuide.SetBrick(null);
			}
		}

		_gameData.bricksPlaced.value++;
		_OnPlaceBrick(brick);
	}

	/// <summary>The other game removed a brick of this player: dropped (counted as lost) or put away.</summary>
	public void SetBrickLost(Brick brick, bool countAsBrickLost)
	{
		if (brick == _currentBrick)
		{
			_currentBrick = null;

			if (_brickGuide != null && _initialized)
			{
				_brickGuide.SetBrick(null);
			}

			if (countAsBrickLost)
			{
				_OnLoseCurrentBrick(brick);
			}
		}

		if (countAsBrickLost)
		{
			_gameData.bricksDropped.value++;
			_OnLoseBrick(brick);
		}
	}

	protected override void _Update()
	{
		if (_paused)
		{
			return;
		}

		if (_wizard != null)
		{
			_wizard.Update();

			// the wizard's object comes from the other game: show its spells and health once it is there
			if (_wizardHUD == null && _wizard.hasGameObject && _gameModel != null)
			{
				_wizardHUD = new WizardHUD(_wizard, _gameModel, false);
				_wizardHUD.SetControllerId("NONE");
			}
		}

		if (_wizardHUD != null)
		{
			_wizardHUD.Update();
		}
	}
}
