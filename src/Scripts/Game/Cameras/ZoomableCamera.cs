using UnityEngine;

/**
 * ZoomableCamera - an orthographic camera that is steered by the vertical range it shows.
 * top and bottom are in the space of the camera's parent (the game world), the edges in world space.
 */
public class ZoomableCamera {

	private const float _MIN_HALF_HEIGHT = 0.01f;

	public Camera camera {
		get;
		private set;
	}

	public float top {
		get;
		private set;
	}

	public float bottom {
		get;
		private set;
	}

	public float leftEdge {
		get {
			return camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).x;
		}
	}

	public float rightEdge {
		get {
			return camera.ViewportToWorldPoint(new Vector3(1f, 0f, 0f)).x;
		}
	}

	public float bottomEdge {
		get {
			return camera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).y;
		}
	}

	public ZoomableCamera(Camera cameraIn) {
		camera = cameraIn;
		camera.orthographic = true;

		float centerY = camera.transform.localPosition.y;
		float halfHeight = camera.orthographicSize;
		top = centerY + halfHeight;
		bottom = centerY - halfHeight;
	}

	public void SetVerticalBounds(float topIn, float bottomIn) {
		if(topIn < bottomIn) {
			float swap = topIn;
			topIn = bottomIn;
			bottomIn = swap;
		}

		top = topIn;
		bottom = bottomIn;

		camera.orthographicSize = Mathf.Max((top - bottom) / 2f, _MIN_HALF_HEIGHT);

		Vector3 position = camera.transform.localPosition;
		position.y = (top + bottom) / 2f;
		camera.transform.localPosition = position;
	}
}
