/*
 * Base for background layers. It owns a container named after its sorting layer and stamps that
 * sorting layer and a Unity layer onto added objects. Each Update shifts the container vertically
 * by the camera's travel scaled by the parallax multiplier. Assigning zoomableCamera records the
 * starting bottom and orthographic size that later updates measure against; until then, Update
 * does nothing.
 */
using UnityEngine;
using System;

using PuzzleRush;

public class BackgroundLayer : ICleanup, IUpdatable
{
    public readonly string sortingLayer;
    public float parallaxMultiplier;

    protected GameObject _layerContainer;
    private ZoomableCamera _zoomableCamera;
    protected DataModelFloat _cameraOffsetModel;
    private float _initialPosition;
    private float _initialZoom;
    protected bool _usingCameraOffset;
    protected float _zoom;


    public BackgroundLayer(string sortingLayerIn, float parallaxMultiplierIn = 1.0f)
    {
        sortingLayer = sortingLayerIn;
        parallaxMultiplier = parallaxMultiplierIn;
        _layerContainer = new GameObject();
        _layerContainer.name = sortingLayer;
        _zoom = 1.0f;
    }

    public ZoomableCamera zoomableCamera
    {
        set
        {
            // Expects a non-null camera, since its bottom and size are read at once; reassigning
            // resets the baseline.
            _SetZoomableCamera(value);
        }
        get
        {
            return _zoomableCamera;
        }
    }

    public DataModelFloat cameraOffsetModel
    {
        set
        {
            _SetCameraOffsetModel(value);
        }
    }

    public virtual void Cleanup()
    {
        GameObject.Destroy(_layerContainer);
    }

    public virtual void AddGameObject(GameObject gameObject, int layer = -1)
    {
        if (gameObject == null)
        {
            throw new Exception("Attempted to add a null GameObject to BackgroundLayer");
        }

        // Every renderer in the object's hierarchy gets this layer's sorting layer before the
        // object is parented. A layer of -1 falls back to the container's layer.
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        if(renderers != null && renderers.Length > 0)
        {
            foreach(Renderer renderer in renderers)
            {
                renderer.sortingLayerName = sortingLayer;
            }
        }

        gameObject.transform.parent = _layerContainer.transform;
        layer = layer == -1 ? _layerContainer.layer : layer;
        WBTools.SetLayerRecursively(gameObject, layer, WBTools.LayerType.ANY);
    }

    public void SetParent(GameObject parentContainer)
    {
        _layerContainer.transform.parent = parentContainer.transform;
        // The parent's own layer is applied across its whole hierarchy, which now includes this
        // container.
        WBTools.SetLayerRecursively(parentContainer, parentContainer.layer, WBTools.LayerType.ANY);
    }

    public virtual void Update()
    {
        if (zoomableCamera != null)
        {
            // _zoom is the starting size over the current size, so 5 over 10 gives 0.5 when zoomed
            // out.
            _zoom = _initialZoom / zoomableCamera.camera.orthographicSize;
            float cameraPos = zoomableCamera.bottom + (_cameraOffsetModel != null ? _cameraOffsetModel.value : 0.0f);
            float finalPos = cameraPos - _initialPosition;
            Vector3 pos = _layerContainer.transform.localPosition;
            // With a starting bottom of 0, a current bottom of 20, no offset and multiplier 0.3,
            // the container moves to y = -6; a multiplier of 0 keeps it at 0.
            pos.y = -finalPos * parallaxMultiplier;
            _layerContainer.transform.localPosition = pos;
        }
    }

    private void _SetZoomableCamera(ZoomableCamera value)
    {
        _zoomableCamera = value;
        _initialPosition = _zoomableCamera.bottom;
        _initialZoom = _zoomableCamera.camera.orthographicSize;
    }

    private void _SetCameraOffsetModel(DataModelFloat value)
    {
        _cameraOffsetModel = value;
        if (_cameraOffsetModel != null)
        {
            _usingCameraOffset = true;
        }
    }

}
