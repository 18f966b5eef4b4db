/*
 * Watches a falling brick on each physics step. Below y -3.5 the brick gets the water material;
 * below -8.5 it splashes once: it dies, spawns a particle on the foreground layer, kicks back, and
 * plays a random splash sound. Later steps push a physical brick upward. When the splash particle
 * is removed, Cleanup ends the effect.
 */
using System;
using UnityEngine;

public class BrickSplash : AbstractBrickEffect, IForegroundLayerInjectable {

	private const float _WATER_VELOCITY_KICKBACK = 0.9f;
	private const float _WATER_ROTATION_DAMPING = 0.25f;
	private const float _WATER_ANTI_FORCE = 17f;
	private const float _MAX_PARTICLE_OFFSET = 0.4f;

	private int _layer;
	private bool _splashed = false;
	private AudioEffect _audioEffect;
	private ParticleSystemAutoDestroy _splashAutoDestroy;

	public BrickSplash() {}

	public override void Cleanup() {
		if (_splashAutoDestroy != null) {
			_splashAutoDestroy.remove -= _HandleParticleRemoved;
		}

		if (_audioEffect != null) {
			_audioEffect.Cleanup();
        }

        base.Cleanup();
	}

	/// <summary>
	/// Must be called before the splash, because the particle takes this layer; otherwise the
	/// field's default of 0 is used.
	/// </summary>
	public void SetForegroundLayer(int foregroundLayer) {
		_layer = foregroundLayer;
	}

    public override void FixedUpdate() {
        if (_brick != null && _brick.hasGameObject) {
            if(_brick.globalPosition.y < -3.5f) {
                _brick.SetMaterial(Singleton<ResourceManager>.instance.GetRawByName("BRICK_WATER_MATERIAL") as Material, true);
            }

            if(_brick.globalPosition.y < -8.5f) {
                _Splash();
            }
        }
    }

	private void _Splash() {
		if (!_splashed) {
			_splashed = true;
			_brick.Die();
			float yOffset = UnityEngine.Random.Range(0, _MAX_PARTICLE_OFFSET);
			GameObject particle = Singleton<ResourceManager>.instance.InstantiateByName("SPLASH_PARTICLE", _brick.globalPosition - new Vector3(0, yOffset), null);
			WBTools.SetLayerRecursively(particle, _layer, WBTools.LayerType.ANY);
			_splashAutoDestroy = particle.GetComponent<ParticleSystemAutoDestroy>();
			_splashAutoDestroy.remove += _HandleParticleRemoved;

			if (_brick.physical) {
				// The impulse is opposite the velocity at 0.9 strength; for example, a velocity of
				// (2, -10) gives an impulse of (-1.8, 9).
				Vector2 splashKickBack = _brick.velocity * -_WATER_VELOCITY_KICKBACK;
				_brick.DampenRotation(_WATER_ROTATION_DAMPING);
				_brick.AddForce(splashKickBack, ForceMode2D.Impulse);
				_brick.OnTowerPartSplash();
			}

			_audioEffect = new LocalRandomAudioEffect(new string[] { "SFX_SPLASH_1", "SFX_SPLASH_2", "SFX_SPLASH_3", "SFX_SPLASH_4" },
				1f, 0f, 0.95f, 1.05f, false, false, true);
			_audioEffect.Start();
		} else {
			if (_brick.physical && !_brick.HasModifier<BubbleBrickModifier>()) {
				// Runs on every step after the splash, so a physical brick without a
				// BubbleBrickModifier keeps receiving an upward force of 17.
				_brick.AddForce(new Vector3(0f, _WATER_ANTI_FORCE), ForceMode2D.Force);
			}
		}
	}

	private void _HandleParticleRemoved(ParticleSystemAutoDestroy splashParticle) {
		Cleanup();
	}
}
