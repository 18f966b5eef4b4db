/*
 * Scatters clouds across the camera's width and sends each back to the left when its pastMaxX
 * event fires. The constructor runs three placement passes, each placing every named cloud once,
 * so there are three times as many clouds as names. Each cloud gets a random speed and viewport
 * height within the given ranges. Updates, colour changes and speed changes go to every
 * CloudBehaviour, with updates running after the base parallax update.
 */
using System.Collections.Generic;
using UnityEngine;
using PuzzleRush;

public class CloudLayer : BackgroundLayer
{
    private List<CloudBehaviour> _clouds;

    private float _minXSpeed;
    private float _maxXSpeed;
    private float _minYPos;
    private float _maxYPos;
    private Camera _camera;
    private Color _tintColour;

    public CloudLayer(string[] cloudNames, float minXSpeed, float maxXSpeed, float minYPos, float maxYPos, Camera camera, string sortingLayer, float parallaxMultiplier, Color? tintColour = null)
        : base(sortingLayer, parallaxMultiplier)
    {
        _minXSpeed = minXSpeed;
        _maxXSpeed = maxXSpeed;
        _minYPos = minYPos;
        _maxYPos = maxYPos;
        _clouds = new List<CloudBehaviour>();
        _camera = camera;
        _tintColour = tintColour ?? Color.white;

        for (int i = 0; i < 3; i++)
        {
            // A fresh copy is passed because _AddClouds removes names as it uses them.
            _AddClouds(new List<string>(cloudNames));
        }
    }

    private void _AddClouds(List<string> cloudNames)
    {
        float camWidth = _camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.0f)).x;

        // Add clouds
        float numZones = 1.0f / cloudNames.Count;
        float currentZone = 0.0f;

        while (currentZone <= 1.0f && cloudNames.Count > 0)
        {
            // Viewport x is split into equal bands, one per name. With 4 names, successive clouds
            // land at random x within 0 to 0.25, 0.25 to 0.5 and so on, in random name order.
            float viewportPosition = UnityEngine.Random.Range(currentZone, currentZone + numZones);
            string name = cloudNames[UnityEngine.Random.Range(0, cloudNames.Count)];
            cloudNames.Remove(name);

            Vector3 position = _camera.ViewportToWorldPoint(new Vector3(viewportPosition, UnityEngine.Random.Range(1.0f * _minYPos, 1.0f * _maxYPos), 0.0f));
            position.z = 0.0f;

            // The cloud is created without a parent at its world position; AddGameObject then
            // parents it to the layer container.
            GameObject obj = Singleton<ResourceManager>.instance.InstantiateByName(name, position, null);
            obj.GetComponent<SpriteRenderer>().color = _tintColour;
            WBTools.SetLayerRecursively(obj, _layerContainer.layer, WBTools.LayerType.ANY);

            _clouds.Add(new CloudBehaviour(obj, UnityEngine.Random.Range(_minXSpeed, _maxXSpeed), camWidth));
            _clouds[_clouds.Count - 1].pastMaxX += _HandleCloudOffScreen;

            AddGameObject(obj, -1);
            currentZone += numZones;
        }
    }

    public override void Update()
    {
        base.Update();

        foreach (CloudBehaviour cloud in _clouds)
        {
            cloud.Update();
        }
    }

    public void ChangeColour(Color newColour)
    {
        foreach (CloudBehaviour cloud in _clouds)
        {
            cloud.ChangeColour(newColour);
        }
    }

    public void ChangeSpeed(float amount)
    {
        foreach (CloudBehaviour cloud in _clouds)
        {
            cloud.ChangeSpeed(amount);
        }
    }

    private void _HandleCloudOffScreen(CloudBehaviour cloud, float cloudWidth)
    {
        // Restarts the cloud half its width left of the view's left edge.
        cloud.ResetCloud(_camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f)).x - (cloudWidth * 0.5f));
    }
}
