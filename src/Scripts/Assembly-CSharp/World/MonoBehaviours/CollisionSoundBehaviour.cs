/*
 * Plays a random sound from resources on collisions whose relative speed exceeds the threshold.
 */
using UnityEngine;

public class CollisionSoundBehaviour : WBMonoBehaviour
{

	public string[] resources;

	public float velocityTresshold = 0.5f;

	public void OnCollisionEnter2D(Collision2D collision)
	{
		// The comparison is strict, so a speed exactly at the threshold plays nothing.
		if (collision.relativeVelocity.magnitude > velocityTresshold)
		{
			_PlaySound();
		}
	}

	/// <summary>
	/// Plays a sound without any speed check.
	/// </summary>
	public void OnFakeCollisionEnter2D()
	{
		_PlaySound();
	}

	private void _PlaySound()
	{
		// The int Range excludes its upper bound, so any entry can be picked, and resources needs
		// at least one entry.
		int randomNum = UnityEngine.Random.Range(0, resources.Length);
		new AudioEffect(resources[randomNum]).Start();
	}
}
