/*
 * Turns a brick into ice. Apply plays a spawn sound, gives the brick icy collision sounds and an
 * iced animation, then completes. The ice physics material is applied later, once the brick raises
 * its makePhysical event.
 */
using UnityEngine;

public class IceBrickModifier : AbstractBrickModifier
{
	//-------------------------------------------------------------------------
	public IceBrickModifier() : base(null)
	{
	}
	//-------------------------------------------------------------------------
	public override void Cleanup()
	{
		if (_brick != null)
		{
			_brick.makePhysical -= HandleMakePhysical;
		}
	}
	//-------------------------------------------------------------------------
	public override void Apply()
	{
		new AudioEffect("SFX_SPAWN_ICE_BRICK", 1f, 0f, 1f, false, false, true, true).Start();

		// Brick makes an icy sound when it hits a surface
		CollisionSoundBehaviour collisionSoundBehaviour = _brick.gameObject.AddComponent<CollisionSoundBehaviour>();
		string[] sound = new string[] { "SFX_BRICK_PLACED_ICE_1",
										"SFX_BRICK_PLACED_ICE_2",
										"SFX_BRICK_PLACED_ICE_3",
										"SFX_BRICK_PLACED_ICE_4" };
		collisionSoundBehaviour.resources = sound;

		// Physics material
		_brick.makePhysical += HandleMakePhysical;

		// Graphics
		if (_brick.HasModifier<PetrifyBrickModifier>())
        {
			_brick.ShowAnimation("Iced_Petrified");
        }
        else
        {
			_brick.ShowAnimation("Iced");
        }

		_OnComplete();
	}
	//-------------------------------------------------------------------------
	public override AbstractBrickModifier Clone()
	{
		return new IceBrickModifier();
	}
	//-------------------------------------------------------------------------
	void HandleMakePhysical (Brick brick)
	{
		// Unsubscribing first means the material is swapped only once for each Apply.
		_brick.makePhysical -= HandleMakePhysical;

		// Get an icy bounce
		var iceMaterial = (PhysicsMaterial2D)Singleton<ResourceManager>.instance.GetRawByName("ICE_PHYSICS_MATERIAL");
		_brick.physicsMaterial = iceMaterial;
	}
}
