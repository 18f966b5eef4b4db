/*
 * Reports which camera edge a tower part has completely left, treating the part as a circle of
 * radius maxDistanceFromCenter around its global position.
 */
using UnityEngine;

public class BrickOutOfCameraHelper {

	public const string LEFT = "LEFT";
	public const string RIGHT = "RIGHT";
	public const string BOTTOM ="BOTTOM";
	public const string NONE = "NONE";
	
	public static string CheckBrickOutOfCamera (TowerPart towerPart, ZoomableCamera zoomableCamera, float yOffset = 0)
	{
		float maxDist = towerPart.maxDistanceFromCenter;
		Vector3 positionPart = towerPart.globalPosition;
		float xPos = positionPart.x; 
		string result = NONE;
		
		// Bottom wins over left and right. yOffset raises the bottom line: with bottomEdge -5 and
		// yOffset 2, a part whose top is below -3 counts as out.
		if (positionPart.y + maxDist < zoomableCamera.bottomEdge + yOffset) {
			result = BOTTOM;
		} else if (xPos + maxDist < zoomableCamera.leftEdge) {
			result = LEFT;
		} else if (xPos - maxDist > zoomableCamera.rightEdge) {
			result = RIGHT;
		}

		return result;
	}
}
