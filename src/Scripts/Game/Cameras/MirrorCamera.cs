using UnityEngine;

/**
 * MirrorCamera - a second camera that follows a source camera and renders one other layer
 * (e.g. the background or foreground objects of a tower), drawn in front of or behind it by depth.
 */
public class MirrorCamera {

	private Camera _sourceCamera;
	private GameObject _cameraObject;
	private bool _mirrorPosition;
	private bool _mirrorRect;

	public Camera camera {
		get;
		private set;
	}

	public int layer {
		get;
		private set;
	}

	public float depth {
		get {
			return camera.depth;
		}
		set {
			camera.depth = value;
		}
	}

	public Vector3 localPosition {
		get {
			return _cameraObject.transform.localPosition;
		}
		set {
			_cameraObject.transform.localPosition = value;
		}
	}

	public MirrorCamera(Camera sourceCamera, string layerName, string cameraName, bool mirrorPosition = true, bool mirrorRect = true) {
		_sourceCamera = sourceCamera;
		_mirrorPosition = mirrorPosition;
		_mirrorRect = mirrorRect;

		layer = LayerMask.NameToLayer(layerName);

		_cameraObject = new GameObject();
		_cameraObject.name = cameraName;
		_cameraObject.layer = layer;

		camera = _cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.clearFlags = CameraClearFlags.Depth;
		camera.cullingMask = 1 << layer;
		camera.farClipPlane = _sourceCamera.farClipPlane;
		camera.rect = _sourceCamera.rect;
		camera.depth = _sourceCamera.depth;

		Update();
	}

	public void SetParent(GameObject parent) {
		_cameraObject.transform.SetParent(parent != null ? parent.transform : null, false);
	}

	public void Update() {
		if(_sourceCamera == null || camera == null) {
			return;
		}

		camera.orthographicSize = _sourceCamera.orthographicSize;

		if(_mirrorPosition) {
			camera.transform.position = _sourceCamera.transform.position;
		}

		if(_mirrorRect) {
			camera.rect = _sourceCamera.rect;
		}
	}
}
