/*
 * Builds a strip mesh along local X and sets per-column alpha that fades over effectTime. Start
 * gives this object its own material, scales the texture by length, and builds a flat first mesh;
 * building it also restarts the _time countdown. Update then rebuilds the whole mesh every frame
 * from the current length, raising each column by cos(x * curve), so a length set from outside
 * takes effect on the next frame. OnDestroy frees the mesh and the registered material.
 */
using UnityEngine;

// @formatter:off
public class RespawnTrailBehaviour : MonoBehaviour
{
    public float length = 10f;
    public float effectTime = 0.5f;
    public float curve = 1f;

    private Mesh _mesh;
    /// <summary>
    /// Counts down from effectTime; the ratio _time / effectTime decides which columns keep their
    /// alpha.
    /// </summary>
    private float _time;

    private const float _TEXTURE_SCALE_PER_UNIT = 0.02f;
    private const float _LIGHTNING_HEIGHT = 0.5f;
    private const int _LIGHTNING_PART_SPEED = 5;
    private const string _TEXTURE_ID = "_MainTex";

    private void Start()
    {
        // Renderer.material gives this renderer its own material instance, so the texture scale
        // below does not reach other renderers sharing the asset; it is registered so OnDestroy
        // can release it.
        Material mat = gameObject.GetComponent<Renderer>().material;
        MaterialUtil.AddMaterial(this, mat);

        // Tiling grows with length: a length of 10 gives a horizontal scale of 10 * 0.02 = 0.2.
        mat.SetTextureScale(_TEXTURE_ID, new Vector2(length * _TEXTURE_SCALE_PER_UNIT, 1f));

        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        // One segment per unit, rounded up: a length of 10.3 gives 11 segments, each 10.3 / 11
        // units wide.
        _mesh = _CreateMesh(length, _LIGHTNING_HEIGHT, Mathf.CeilToInt(length));
        meshFilter.mesh = _mesh;
    }

    private void OnDestroy()
    {
        if (_mesh != null)
        {
            // A mesh created in code is not freed along with the GameObject, so it is destroyed
            // here.
            Destroy(_mesh);
        }

        MaterialUtil.CleanupMaterials(this);
    }

    private void Update()
    {
        if (_mesh != null)
        {
            _UpdateMesh(length, _LIGHTNING_HEIGHT, Mathf.CeilToInt(length));
        }
    }

    private void _UpdateMesh(float width, float height, int parts)
    {
        // Clearing first lets the new vertex array differ in size from the old one, as when length
        // changes, without old triangle indices pointing past it.
        _mesh.Clear();
        _time -= Time.deltaTime;

        float partSize = width / parts;

        var vertices = new System.Collections.Generic.List<Vector3>();
        for (int i = 0; i <= parts; i++)
        {
            float x = i * partSize;

            // Each column has a bottom and a top vertex, height apart, and both are shifted by
            // cos(x * curve), which bends the strip into a wave along X.
            vertices.Add(new Vector3(x, Mathf.Cos(x * curve) + -(height / 2)));
            vertices.Add(new Vector3(x, Mathf.Cos(x * curve) + (height / 2)));
        }

        _mesh.vertices = vertices.ToArray();

        var uv = new System.Collections.Generic.List<Vector2>();
        for (int i = 0; i <= parts; i++)
        {
            uv.Add(new Vector2((float)i / (float)parts, 0));
            uv.Add(new Vector2((float)i / (float)parts, 1));
        }

        _mesh.uv = uv.ToArray();

        var tris = new System.Collections.Generic.List<int>();
        for (int i = 0; i < parts; i++)
        {
            // Column i owns vertices idx (bottom) and idx + 1 (top); the two triangles join them
            // to column i + 1 at idx + 2 and idx + 3, forming one quad.
            int idx = i * 2;
            tris.Add(idx);
            tris.Add(idx + 2);
            tris.Add(idx + 1);
            tris.Add(idx + 1);
            tris.Add(idx + 2);
            tris.Add(idx + 3);
        }

        _mesh.triangles = tris.ToArray();

        if (effectTime > 0)
        {
            var colors = new System.Collections.Generic.List<Color>();
            for (int i = 0; i <= parts; i++)
            {
                // A column gets alpha 0.8 while (parts - i) / parts is below _time / effectTime.
                // With 10 parts at half time the ratio is 0.5, so only columns 6 to 10 pass. The
                // visible part shrinks toward the far end, and once _time is 0 or less no column
                // passes.
                colors.Add(new Color(1f, 1f, 1f, (parts - i) / (float)parts < _time / effectTime ? 0.8f : 0f));
                colors.Add(new Color(1f, 1f, 1f, (parts - i) / (float)parts < _time / effectTime ? 0.8f : 0f));
            }
            _mesh.colors = colors.ToArray();
        }
    }

    private Mesh _CreateMesh(float width, float height, int parts)
    {
        float partSize = width / parts;

        var mesh = new Mesh();
        mesh.name = "ScriptedMesh";

        var vertices = new System.Collections.Generic.List<Vector3>();
        for (int i = 0; i <= parts; i++)
        {
            float x = i * partSize;

            vertices.Add(new Vector3(x, -(height / 2)));
            vertices.Add(new Vector3(x, height / 2));
        }

        mesh.vertices = vertices.ToArray();

        var uv = new System.Collections.Generic.List<Vector2>();
        for (int i = 0; i <= parts; i++)
        {
            uv.Add(new Vector2((float)i / (float)parts, 0));
            uv.Add(new Vector2((float)i / (float)parts, 1));
        }

        mesh.uv = uv.ToArray();

        var tris = new System.Collections.Generic.List<int>();
        for (int i = 0; i < parts; i++)
        {
            int idx = i * 2;
            tris.Add(idx);
            tris.Add(idx + 2);
            tris.Add(idx + 1);
            tris.Add(idx + 1);
            tris.Add(idx + 2);
            tris.Add(idx + 3);
        }

        mesh.triangles = tris.ToArray();

        if (effectTime > 0)
        {
            var colors = new System.Collections.Generic.List<Color>();
            for (int i = 0; i <= parts; i++)
            {
                colors.Add(Color.white);
                colors.Add(Color.white);
            }
            mesh.colors = colors.ToArray();
        }

        mesh.RecalculateNormals();

        _time = effectTime;
        return mesh;
    }
}
