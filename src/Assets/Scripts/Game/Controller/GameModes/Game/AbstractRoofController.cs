/*
 * Adapts the play controller for the roof phase. It never enables a gameplay rule and can hide the
 * HUD on Enable. A looping drum roll plays from roof spawn until roof placement, and the class
 * offers raisers for spawnRoof and roofFinish.
 */
using System;
using UnityEngine;


public class AbstractRoofController : AbstractGamePlayController
{
	public event Action<Brick> spawnRoof;
	public event Action<float[]> roofFinish;
	
	protected AudioEffect _drumRollAudio;
	protected bool _useBackgroundTimer;
	protected bool _startAnimationAfterBackgroundTimer;

	public bool hideHudOnFinish
	{
		get;
		private set;
	}

	public AbstractRoofController(bool hideHudOnFinishIn = true, bool cleanupMusicVolumeIn = true, bool useBackgroundTimer = false, bool startAnimationAfterBackgroundTimer = false) : base(cleanupMusicVolumeIn)
	{
		_useBackgroundTimer = useBackgroundTimer;
		_startAnimationAfterBackgroundTimer = startAnimationAfterBackgroundTimer;
		// Keeps the base Enable and Disable from switching the rule on or off.
		_enableGamePlayRule = false;
		hideHudOnFinish = hideHudOnFinishIn;
	}
	
	public override void Enable(string prevStateName, object data = null)
	{
		// The HUD is hidden before the base Enable starts the game.
		if(_hud != null && hideHudOnFinish && !Settings.debug.showHudAtEnd)
		{
			_hud.Hide(false);
		}
		
		base.Enable(prevStateName, data);
	}

	protected void _OnRoofPlaced()
	{
		if(_drumRollAudio != null)
		{
			_drumRollAudio.Stop();
			_drumRollAudio = null;
		}
	}
	
	/// <summary>
	/// The tower values reach subscribers exactly as passed.
	/// </summary>
	protected void _OnRoofFinish(params float[] towerValues)
	{
		if(roofFinish != null)
		{
			roofFinish(towerValues);
		}
	}

	protected void _OnRoofSpawned(Brick brick)
	{
		// Loops until _OnRoofPlaced stops it and clears the reference.
		_drumRollAudio = new LocalAudioEffect("SFX_DRUM_ROLL", loop:true);
		_drumRollAudio.Start();
		
		if(spawnRoof != null)
		{
			spawnRoof(brick);
		}
	}
}
