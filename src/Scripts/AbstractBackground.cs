using System.Collections.Generic;
using UnityEngine;

/**
 * AbstractBackground - a full screen backdrop (or overlay) of a game: its own camera that renders one
 * layer, and a container holding the BackgroundLayers that subclasses add in _AddLayers.
 * The layers scroll with the given ZoomableCamera (parallax).
 */
public abstract class AbstractBackground : IInjectable, ICleanup, IUpdatable {

    private const float _DEFAULT_CAMERA_HEIGHT = 41.53846f;
    private const float _CAMERA_Z_POSITION = -1000f;
    private const float _CAMERA_FAR_CLIP = 2000f;

    public float progress;

    protected Camera _camera;
    protected GameObject _container;
    protected List<BackgroundLayer> _layers = new List<BackgroundLayer>();

    private GameObject _cameraObject;
    private DataModelFloat _cameraOffsetModel;

    public ZoomableCamera zoomableCamera {
        get;
        private set;
    }

    public DataModelFloat cameraOffsetModel {
        get {
            return _cameraOffsetModel;
        }
        set {
            _SetCameraOffsetModel(value);
        }
    }

    public AbstractBackground(ZoomableCamera zoomableCameraIn, string layerName, string cameraName, string containerName) {
        zoomableCamera = zoomableCameraIn;

        int layer = LayerMask.NameToLayer(layerName);

        float halfHeight = _DEFAULT_CAMERA_HEIGHT / 2f;
        float centerY = halfHeight;
        if (zoomableCamera != null) {
            halfHeight = zoomableCamera.camera.orthographicSize;
            centerY = (zoomableCamera.top + zoomableCamera.bottom) / 2f;
        }

        _cameraObject = new GameObject();
        _cameraObject.name = cameraName;
        _cameraObject.layer = layer;
        _cameraObject.transform.position = new Vector3(0f, centerY, _CAMERA_Z_POSITION);

        _camera = _cameraObject.AddComponent<Camera>();
        _camera.orthographic = true;
        _camera.orthographicSize = halfHeight;
        _camera.farClipPlane = _CAMERA_FAR_CLIP;
        _camera.cullingMask = 1 << layer;

        _container = new GameObject();
        _container.name = containerName;
        _container.layer = layer;

        _AddLayers();
    }

    public virtual void Update() {
        foreach (BackgroundLayer layer in _layers) {
            layer.Update();
        }
    }

    public virtual void Cleanup() {
        foreach (BackgroundLayer layer in _layers) {
            layer.Cleanup();
        }
        _layers.Clear();

        if (_container != null) {
            GameObject.Destroy(_container);
            _container = null;
        }

        if (_cameraObject != null) {
            GameObject.Destroy(_cameraObject);
            _cameraObject = null;
        }
    }

    protected virtual void _AddLayers() {
    }

    protected BackgroundLayer _AddLayer(BackgroundLayer layer) {
        layer.SetParent(_container);

        if (zoomableCamera != null) {
            layer.zoomableCamera = zoomableCamera;
        }

        layer.cameraOffsetModel = _cameraOffsetModel;

        _layers.Add(layer);

        return layer;
    }

    private void _SetCameraOffsetModel(DataModelFloat value) {
        _cameraOffsetModel = value;

        foreach (BackgroundLayer layer in _layers) {
            layer.cameraOffsetModel = value;
        }
    }
}
