using System;
using UnityEngine;

using Vexe.Runtime;

public class AbstractRoofController : AbstractGamePlayController
{
	public event Action<Brick> spawnRoof;
	public event Action<float[]> roofFinish;
	
	protected AudioEffect _drumRollAudio;

	public bool hideHudOnFinish
	{
		get;
		private set;
	}

	public AbstractRoofController(bool hideHudOnFinishIn = true, bool cleanupMusicVolumeIn = true) : base(cleanupMusicVolumeIn)
	{
		_enableGamePlayRule = false;
		hideHudOnFinish = hideHudOnFinishIn;
	}
	
	public override void Enable(string prevStateName, object data = null)
	{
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
	
	protected void _OnRoofFinish(float[] towerValues)
	{
		if(roofFinish != null)
		{
			roofFinish(towerValues);
		}
	}

	protected void _OnRoofSpawned(Brick brick)
	{
		_drumRollAudio = new LocalAudioEffect("SFX_DRUM_ROLL", resetPosition: true, loop:true);
		_drumRollAudio.Start();
		
		if(spawnRoof != null)
		{
			spawnRoof(brick);
		}
	}
}
