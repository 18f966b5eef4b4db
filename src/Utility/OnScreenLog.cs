using UnityEngine;

/// <summary>
/// Progress and error notes of the platform services; they go to the log.
/// </summary>
public static class OnScreenLog
{
	public static void Add(string message)
	{
		Debug.Log(message);
	}
}
