using UnityEngine;

/// <summary>
/// Scenery that compatible with new system(WIZ-1838)
/// </summary>
public class Scenery : ICleanup
{
	/// <summary>
	/// Init with gameworld container & layer to use
	/// </summary>
	public virtual void Init(GameObject gameWorldContainer, string layer)
	{
	}
	/// <summary>
	/// Cleans up. This is important to avoid memory leaks.
	/// </summary>
	public virtual void Cleanup()
	{
	}
	/// <summary>
	/// Copies itself
	/// </summary>
	public virtual Scenery Clone()
	{
		// The base holds no state, so a fresh instance is a full copy. Subclasses override this to
		// carry their constructor arguments.
		return new Scenery();
	}
}
