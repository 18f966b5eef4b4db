/*
 * Creates a dedicated orthographic camera that renders only the Tower1 layer and wraps it in a
 * ZoomableCamera. It builds backgrounds from the current factory and forwards Update and Cleanup
 * to them each frame. Replacing the factory after Start tears down the old backgrounds and builds
 * new ones with the same camera.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class BackgroundController : WBMonoBehaviour {
	private const float _MIN_CAMERA_HEIGHT = 41.53846f;
	private ZoomableCamera _zoomableCamera;
	private BackgroundsFactory _backgroundsFactory = new BackgroundsFactory(new Type[] {typeof(RaceBackground), typeof(RaceForeground)});
	private AbstractBackground[] _backgrounds;

	public void Start() {
		Rect rect = new Rect(-1 * Screen.width / 2, Screen.height / 2, Screen.width, Screen.height);
		GameObject cameraObject = new GameObject();
		cameraObject.name = "BackgroundCamera";
		cameraObject.transform.localPosition = Vector3.zero;
		int layer = LayerMask.NameToLayer("Tower1");
		WBTools.SetLayerRecursively(cameraObject, layer, WBTools.LayerType.ANY);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.farClipPlane = 20f;
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		camera.pixelRect = rect;
		camera.cullingMask = 1 << LayerMask.NameToLayer("Tower1");
		// With no clearing, this camera draws over whatever lower-depth cameras rendered earlier
		// in the frame; depth 20 places it after them.
		camera.clearFlags = CameraClearFlags.Nothing;
		camera.depth = 20f;
		_zoomableCamera = new ZoomableCamera(camera);
		_zoomableCamera.SetVerticalBounds(_MIN_CAMERA_HEIGHT, 0);
		_UpdateBackgrounds();
	}

	public override void Cleanup() {
		_CleanupBackgrounds();
	}

	private void _CleanupBackgrounds() {
		if(_backgrounds != null) {
			foreach(AbstractBackground background in _backgrounds) {
				background.Cleanup();
			}
		}
		_backgrounds = null;
	}

	public void Update() {
		if(_backgrounds != null) {
			foreach(AbstractBackground background in _backgrounds) {
				background.Update();
			}
		}
	}

	public void SetBackgroundsFactory(BackgroundsFactory backgroundsFactory) {
		// Compared by reference: passing the same factory instance does not rebuild. Before Start
		// the camera is null, so the factory is only stored and Start builds from it.
		if(_backgroundsFactory != backgroundsFactory) {
			_backgroundsFactory = backgroundsFactory;
			if(_zoomableCamera != null) {
				_UpdateBackgrounds();
			}
		}
	}

	private void _UpdateBackgrounds() {
		// The old backgrounds are cleaned before new ones are created so they stop receiving
		// Update.
		_CleanupBackgrounds();
		_backgrounds = _backgroundsFactory.CreateBackgrounds(_zoomableCamera, null);

		foreach(var background in _backgrounds) {
			// Only backgrounds implementing the interface receive the raw Unity camera; the rest
			// get only the ZoomableCamera through the factory.
			if(background is ICameraInjectable) {
				(background as ICameraInjectable).SetCamera(_zoomableCamera.camera);
			}
		}
	}
}
