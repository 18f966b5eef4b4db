/*
 * Creates a gradient quad from the BACKGROUND_GRADIENT resource inside a given container and
 * colours it by vertex colour through MeshGradient. Each Update keeps it level with the camera's y
 * and scaled to the camera's view. ChangeColours rewrites the gradient, and Cleanup destroys both
 * the object's own mesh and the game object.
 */
using UnityEngine;

using PuzzleRush;

public class BackgroundGradient : ICleanup, IUpdatable
{
    private const float _BACKGROUND_Z_POSITION = 2.0f;

    private GameObject _meshObject;
    private MeshGradient _meshGradient;
    private Camera _camera;

    private Color _currentTopColor, _currentBottomColor;

    private Mesh _mesh;

    public BackgroundGradient(Camera camera, GameObject container, Color topColour, Color bottomColour)
    {
        _meshObject = Singleton<ResourceManager>.instance.InstantiateByName("BACKGROUND_GRADIENT", Vector3.zero, container);
        _meshObject.transform.localPosition = new Vector3(0.0f, 0.0f, _BACKGROUND_Z_POSITION);
        // The 90-degree roll turns the quad's local axes, which is why Update puts the view height
        // on local x and the width on local y.
        _meshObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));

        WBTools.SetLayerRecursively(meshObject, container.layer, WBTools.LayerType.ANY);

        _camera = camera;
        // Reading MeshFilter.mesh gives this object its own mesh instance, so the vertex colours
        // written here stay on this object; Cleanup destroys that instance.
        _mesh = meshObject.GetComponent<MeshFilter>().mesh;

        _meshGradient = new MeshGradient(_mesh);

        _currentBottomColor = bottomColour;
        _currentTopColor = topColour;
        _meshGradient.SetGradient(_currentBottomColor, _currentTopColor);
    }

    public GameObject meshObject {
        get
        {
            return _meshObject;
        }
        private set
        {
            _meshObject = value;
        }
    }

    public void Cleanup()
    {
        if (_mesh != null)
        {
            GameObject.Destroy(_mesh);
        }

        GameObject.Destroy(_meshObject);
    }

    public void Update()
    {
        Vector3 pos = _meshObject.transform.localPosition;
        pos.y = _camera.transform.localPosition.y;
        _meshObject.transform.localPosition = pos;
        // An orthographic view is twice orthographicSize tall, so size 5 and aspect 1.5 give a
        // scale of (10, 15, 1).
        _meshObject.transform.localScale = new Vector3(_camera.orthographicSize * 2.0f, _camera.orthographicSize * 2.0f * _camera.aspect, 1.0f);
    }

    public void ChangeColours(Color topColour, Color bottomColour)
    {
        _currentBottomColor = bottomColour;
        _currentTopColor = topColour;
        _meshGradient.SetGradient(_currentBottomColor, _currentTopColor);
    }
}
