/*
 * Builds a sequence at start that knocks down the tower. Every brick is made non-solid, and each
 * selected brick gets a disappear effect, a short camera shake and an explosion sound, followed by
 * a small random delay. Then come a longer shake with a rumble loop tied to it, a heavy placement
 * sound, and a wait for that sound. The tower and camera container must be injected before start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollapseTowerEffect : SequenceEffect, ICameraContainerInjectable, IInjectable, ITowerInjectable
{
	private const int _MAX_NUM_BRICKS_TO_REMOVE = 100;

	private const int _DESTROY_EVERY_N_BRICKS = 3;

	private Tower _tower;

	private GameObject _cameraContainer;

	private bool _destroyAllBricks;

	private int _destroyEveryNBricks = 3;

	/// <summary>
	/// Starts with no children, because the real list depends on the tower's contents at start.
	/// destroyAllBricks sets the stride to 1 so every brick qualifies.
	/// </summary>
	public CollapseTowerEffect(bool destroyAllBricks = false, bool instantIn = false, string targetIn = null) : base(new AbstractEffect[0], instantIn, targetIn)
	{
		this._destroyAllBricks = destroyAllBricks;
		if (destroyAllBricks)
		{
			this._destroyEveryNBricks = 1;
		}
	}

	public void SetTower(Tower tower)
	{
		this._tower = tower;
	}

	public void SetCameraContainer(GameObject cameraContainer)
	{
		this._cameraContainer = cameraContainer;
	}

	public override AbstractEffect Clone()
	{
		return new CollapseTowerEffect(this._destroyAllBricks, base.instant, base.target);
	}

	protected override void _Start()
	{
		List<AbstractEffect> list = new List<AbstractEffect>();
		int num = 0;
		int count = this._tower.towerParts.Count;
		for (int i = 0; i < count; i++)
		{
			TowerPart towerPart = this._tower.towerParts[i];
			if (towerPart is Brick)
			{
				Brick brick = (Brick)towerPart;
				brick.solid = false;
				if (brick.HasModifier<IvyBrickModifier>())
				{
					brick.GetModifier<IvyBrickModifier>().solid = false;
				}
				// The stride is tested on the index into towerParts, not on a count of bricks. At
				// most 100 bricks are picked, and num only advances when the stride test passes.
				if (i % this._destroyEveryNBricks == 0 && num++ < 100)
				{
					BrickDisappearEffect brickDisappearEffect = new BrickDisappearEffect(false);
					brickDisappearEffect.SetTower(this._tower);
					brickDisappearEffect.SetBrick(brick);
					CameraShakeEffect cameraShakeEffect = new CameraShakeEffect(new Vector2(0.2f, 0.26f), 0.05f, false, null);
					cameraShakeEffect.SetCameraContainer(this._cameraContainer);
					list.Add(new ParallelEffect(new AbstractEffect[]
					{
						brickDisappearEffect,
						cameraShakeEffect,
						new LocalAudioEffect("SFX_EXPLOSION", 1f, 0f, UnityEngine.Random.Range(0.95f, 1.05f), false, false, true)
					}, false, null));
					// The delay shrinks as more bricks go. With 30 parts and stride 3, the first
					// pick gives 30/3 - 1 = 9, which is capped at 10 and then scaled by a random
					// 0.002–0.007.
					float num2 = (float)(count / this._destroyEveryNBricks - num);
					if (num2 > 10f)
					{
						num2 = 10f;
					}
					list.Add(new DelayEffect(num2 * UnityEngine.Random.Range(0.002f, 0.007f)));
				}
			}
		}
		CameraShakeEffect cameraShakeEffect2 = new CameraShakeEffect(new Vector2(0.1f, 0.13f), 2.5f, false, null);
		cameraShakeEffect2.SetCameraContainer(this._cameraContainer);
		DependentLoopingAudioEffect effect = new DependentLoopingAudioEffect(cameraShakeEffect2, "SFX_RUMBLE", 1f, 0f, 1f, false, false, false);
		list.Add(effect);
		list.Add(cameraShakeEffect2);
		list.Add(new LocalAudioEffect("SFX_BRICK_PLACED_HEAVY", 1f, 0f, 1f, false, false, true));
		// Waits on the last effect added, the heavy placement sound.
		WaitForFinishEffect effect2 = new WaitForFinishEffect(list[list.Count - 1], false, null);
		list.Add(effect2);
		base.effects = list.ToArray();
		base._Start();
	}
}
