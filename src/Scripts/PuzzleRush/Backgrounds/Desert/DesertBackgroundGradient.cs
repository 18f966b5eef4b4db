/*
 * Creates a gradient quad from the BACKGROUND_GRADIENT resource under a container and colours it
 * from two hex colours through MeshGradient. Each Update keeps it level with the camera's y and
 * scales it to the camera's view. MeshGradient writes one vertex colour per UV, so the gradient
 * runs along the mesh's u coordinate.
 */
using UnityEngine;
using PuzzleRush;

public class DesertBackgroundGradient : ICleanup, IUpdatable
{
    private const float _BACKGROUND_Z_POSITION = 2.0f;

    public float progress;

    private GameObject _meshObject;
    private MeshGradient _meshGradient;
    private Mesh _mesh;

    private Camera _camera;

    public DesertBackgroundGradient(Camera camera, GameObject container, uint bottomColor = 0xF4E6B1, uint topColor = 0xFCDB90)
    {
        _meshObject = Singleton<ResourceManager>.instance.InstantiateByName("BACKGROUND_GRADIENT", Vector3.zero, container);
        _meshObject.transform.localPosition = new Vector3(0.0f, 0.0f, _BACKGROUND_Z_POSITION);
        _meshObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 90.0f));

        WBTools.SetLayerRecursively(meshObject, container.layer, WBTools.LayerType.ANY);

        _camera = camera;
        // MeshFilter.mesh gives this object its own mesh instance, which Cleanup destroys along
        // with the object.
        _mesh = meshObject.GetComponent<MeshFilter>().mesh;

        _meshGradient = new MeshGradient(_mesh);
        _meshGradient.SetGradient(ColorUtil.FromHex(bottomColor), ColorUtil.FromHex(topColor));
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
        // Because of the 90-degree roll, local x spans the view height (twice the size) and local
        // y the width; size 4 and aspect 0.5 give (8, 4, 1).
        _meshObject.transform.localScale = new Vector3(_camera.orthographicSize * 2.0f, _camera.orthographicSize * 2.0f * _camera.aspect, 1.0f);
    }
}

public class MeshGradient
{
    private Mesh _mesh; 

    public MeshGradient(Mesh mesh)
    {
        _mesh = mesh;
    }

    public void SetGradient(Color bottomColor, Color topColor)
    {
        Vector2[] uvs = _mesh.uv;
        Color[] colors = new Color[uvs.Length];
        for (int i = 0; i < uvs.Length; i++)
        {
            // A u of 0 gives the bottom colour, 1 the top colour and 0.5 an even mix.
            colors[i] = Color.Lerp(bottomColor, topColor, uvs[i].x);
        }
        _mesh.colors = colors;
    }
}
