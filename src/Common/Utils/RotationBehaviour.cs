/*
 * Spins its game object about the z axis at degreesPerSecond, scaled by frame time.
 */
using UnityEngine;

public class RotationBehaviour : MonoBehaviour {

	public float degreesPerSecond = 360f;

	
	void Update () {
		gameObject.transform.Rotate (0,0,degreesPerSecond * Time.deltaTime);
	}

}
