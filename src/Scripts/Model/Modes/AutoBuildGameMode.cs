/*
 * Runs a multiplayer tower race on water. In Init, a shared water material's cutoff is placed at
 * WATER_HEIGHT, bricks get clipping and splash effects in both GAME and ROOF states, and a single
 * compound mode end condition is registered. Each player's model gains a target height of 200 plus
 * rank and winning position models, and its tower height and brick count models are fed to a
 * frames-per-second tracking view. That view is created in the constructor, so it exists before
 * any game is added, and it is updated every tick instead of the base drop speed update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AutoBuildGameMode : AbstractMultiPlayerGameMode
{
	public const float WATER_HEIGHT = -8.5f;
	private FPSTrackingView _fpsTrackingView;

	public AutoBuildGameMode():base()
	{
		_fpsTrackingView = new FPSTrackingView();
	}

	protected override void _Init()
	{
		base._Init ();

		// The material is registered against this mode through MaterialUtil, and its _Cutoff is
		// set to WATER_HEIGHT.
		var waterMaterial = (Material)Singleton<ResourceManager>.instance.GetRawByName ("BRICK_WATER_MATERIAL");
		MaterialUtil.AddMaterial (this, waterMaterial);
		waterMaterial.SetFloat ("_Cutoff", WATER_HEIGHT);

		// Replaces the dictionary that the base Init built just before calling _Init. Each state
		// gets its own array.
		_brickEffectTypesByState = new Dictionary<string, Type[]>();
		var types = new List<Type> ();
		types.Add (typeof(BrickClipper));
		types.Add (typeof(BrickSplash));
		_brickEffectTypesByState.Add ("ROOF", types.ToArray());
		_brickEffectTypesByState.Add ("GAME", types.ToArray());

		_endCondition = new LastCompoundCondition (false);
		_SetGameModeEndCondition (_endCondition);
	}

	protected override void _Cleanup()
	{
		base._Cleanup ();

		if (_fpsTrackingView != null)
		{
			_fpsTrackingView.Cleanup ();
		}
	}

	protected override void _InitStateControllers()
	{
		base._InitStateControllers ();

		// Adds a countdown state on top of the base state controllers, using the music resources,
		// which must be set before Init.
		AddStateController ("COUNTDOWN", new RaceGameModeCountDownController (_musicResources));
	}

	protected override void _FillGameModel(GameModel gameModel, AbstractGameController gameController)
	{
		base._FillGameModel (gameModel, gameController);

		// BRICK_COUNT exists at this point only because base._FillGameModel ran first.
		var brickCount = gameModel.GetDataModel<DataModelInt> ("BRICK_COUNT");

		var targetModel = new DataModelFloat ();
		targetModel.value = 200f;
		var winningXGridModel = new DataModelFloat ();

		gameModel.AddDataModel ("TARGET_HEIGHT", targetModel);
		gameModel.AddDataModel ("RANK", new DataModelInt ());
		gameModel.AddDataModel ("WINNING_X_POS", winningXGridModel);

		if(_fpsTrackingView != null)
		{
			_fpsTrackingView.AddTowerHeightModel (gameModel.GetDataModel("TOWER_HEIGHT") as TowerHeightModel);
			_fpsTrackingView.AddBrickCountModel (brickCount);
		}
	}

	protected override void _CreateHud(GameModel gameModel, AbstractGameController gameController, Rect viewPort)
	{
		var hud = new RaceHUD (gameModel, viewPort, gameController.id);

		gameController.SetHud (hud);
	}

	protected override BrickGuide _CreateBrickGuide(GameModel gameModel)
	{
		// The guide does not extend below the water line.
		return new BrickGuide (new Color(133f/255f, 177f/255f, 1f, 0.75f)) { minBottom = WATER_HEIGHT };
	}

	/// <summary>
	/// Does not call base, so the drop speed controller is never stepped in this mode.
	/// </summary>
	protected override void _Update()
	{
		if(_fpsTrackingView != null)
		{
			_fpsTrackingView.Update ();
		}
	}
}
