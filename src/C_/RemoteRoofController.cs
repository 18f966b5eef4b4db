using UnityEngine;

/// <summary>
/// ROOF state of a player who plays in another game of an online match: the roof is dropped by the other game;
/// its network object reports here when it is spawned, placed or lost, and this controller raises the same
/// events a local player's roof controller does.
/// </summary>
public class RemoteRoofController : AbstractRoofController, IWizardInjectable
{
	private AbstractWizard _wizard;
	private bool _paused;

	public RemoteRoofController(bool hideHudOnFinishIn = true, bool cleanupMusicVolumeIn = false) : base(hideHudOnFinishIn, cleanupMusicVolumeIn)
	{
	}

	public override void Disable(string nextStateName)
	{
		// the roof belongs to the other game, which removes it itself
		if (_currentBrick != null)
		{
			_currentBrick = null;
			_OnRoofPlaced();
		}

		base.Disable(nextStateName);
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

	/// <summary>The roof of this player came in over the network.</summary>
	public void SetSpawnedBrick(Brick brick)
	{
		_currentBrick = brick;

		if (_brickGuide != null && _initialized)
		{
			_brickGuide.SetBrick(brick);
		}

		_OnRoofSpawned(brick);
	}

	/// <summary>The other game placed the roof on the tower.</summary>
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

		_OnPlaceBrick(brick);
		_OnRoofPlaced();
	}

	/// <summary>The other game removed a brick of this player (the roof fell past the tower, or a brick dropped).</summary>
	public void SetBrickLost(Brick brick, bool countAsBrickLost)
	{
		if (brick == _currentBrick)
		{
			_currentBrick = null;

			if (_brickGuide != null && _initialized)
			{
				_brickGuide.SetBrick(null);
			}

			_OnRoofPlaced();
			_OnLoseCurrentBrick(brick);
		}

		if (countAsBrickLost)
		{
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
		}
	}
}
