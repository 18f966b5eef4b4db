using UnityEngine;

public static class DebugUtil
{
	/// <summary>
	/// Draws the outline of a box (centre, size, rotation in degrees) as debug lines.
	/// </summary>
	public static void DrawRect(Vector2 center, Vector3 size, float angle)
	{
		Quaternion rotation = Quaternion.Euler(0f, 0f, angle);
		Vector3 centre = new Vector3(center.x, center.y, 0f);
		Vector3 halfX = rotation * new Vector3(size.x * 0.5f, 0f, 0f);
		Vector3 halfY = rotation * new Vector3(0f, size.y * 0.5f, 0f);

		Vector3 topLeft = centre - halfX + halfY;
		Vector3 topRight = centre + halfX + halfY;
		Vector3 bottomRight = centre + halfX - halfY;
		Vector3 bottomLeft = centre - halfX - halfY;

		Debug.DrawLine(topLeft, topRight);
		Debug.DrawLine(topRight, bottomRight);
		Debug.DrawLine(bottomRight, bottomLeft);
		Debug.DrawLine(bottomLeft, topLeft);
	}
}
