/*
 * Draws a lightning bolt as a strip mesh that is length units long, with one segment per unit and
 * a bottom and top vertex at each of the parts+1 columns. Start builds the mesh and sets the
 * texture tiling. Update rebuilds the vertices every frame, bending the strip with a sine wave
 * driven by the public time and amplitude fields, which this class never changes. OnDestroy frees
 * the mesh and the material copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightningBehaviour : MonoBehaviour
{
    private const float _TEXTURE_SCALE_PER_UNIT = 0.02f;
    private const int _LIGHTNING_HEIGHT = 3;
    private const int _LIGHTNING_PART_SPEED = 5;
    private const string _TEXTURE_ID = "_MainTex";

    public float amplitude;
    public float time;
    public float length = 10;


    private Mesh _mesh;


    void Start()
    {
        Material material = gameObject.GetComponent<Renderer>().material;

        MaterialUtil.AddMaterial(this, material);

        // Tiling is 0.02 per unit, so length 10 gives an x texture scale of 0.2.
        material.SetTextureScale(_TEXTURE_ID, new Vector2(length * _TEXTURE_SCALE_PER_UNIT, 1));

        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        // CeilToInt gives one part per started unit, e.g. length 10.5 gives 11 parts and 24
        // vertices.
        _mesh = _CreateMesh(length, _LIGHTNING_HEIGHT, Mathf.CeilToInt(length));
        meshFilter.mesh = _mesh;
    }

    void OnDestroy()
    {
        if (_mesh != null)
        {
            GameObject.Destroy(_mesh);
        }

        MaterialUtil.CleanupMaterials(this);
    }

    void Update()
    {
        if (_mesh != null)
        {
            _UpdateMesh(length, _LIGHTNING_HEIGHT, Mathf.CeilToInt(length));
        }
    }

    private void _UpdateMesh(float width, float height, int parts)
    {
        _mesh.Clear();

        float partWidth = width / parts;
        List < Vector3 > verts = new List<Vector3>();

        for (int i = 0; i <= parts; i++)
        {
            float heightPerc = i / (float)parts;
            float tX = i * partWidth;

            float offset = Mathf.Sin(time + heightPerc * _LIGHTNING_PART_SPEED) * amplitude;
            // mult1 rises from 0 at the start to 1 at the end, so the bolt starts at a single
            // point and widens to full height.
            float mult1 = Mathf.Sin(heightPerc * Mathf.PI / 2);
            // mult2 is zero at both ends, which pins the endpoints while the middle sways.
            float mult2 = offset * Mathf.Sin(heightPerc * Mathf.PI);

            if (i == 0 || i == parts)
            {
                offset = 0;
            }

            // y is (mult2 ± 1.5) * mult1, so the end column spans -1.5 to 1.5, while at the
            // midpoint mult1 is about 0.707.
            verts.Add(new Vector3(tX, (mult2 - height / 2) * mult1));
            verts.Add(new Vector3(tX, (mult2 + height / 2) * mult1));
        }

        _mesh.vertices = verts.ToArray();


        List<Vector2> UVs = new List<Vector2>();

        for (int i = 0; i <= parts; i++)
        {
            UVs.Add(new Vector2(i / (float)parts, 0));
            UVs.Add(new Vector2(i / (float)parts, 1));
        }

        _mesh.uv = UVs.ToArray();

        List<int> triangles = new List<int>();

        for (int i = 0; i < parts; i++)
        {
            int offset = i * 2;

            // Each segment is two triangles over vertices 2i, 2i+1, 2i+2 and 2i+3, sharing the
            // edge from 2i+1 to 2i+2.
            triangles.Add(offset + 0);
            triangles.Add(offset + 2);
            triangles.Add(offset + 1);
            triangles.Add(offset + 1);
            triangles.Add(offset + 2);
            triangles.Add(offset + 3);
        }

        _mesh.triangles = triangles.ToArray();
    }

    private Mesh _CreateMesh(float width, float height, int parts)
    {
        float partWidth = width / parts;
        Mesh mesh = new Mesh();
        mesh.name = "ScriptedMesh";

        List<Vector3> verts = new List<Vector3>();

        for (int i = 0; i <= parts; i++)
        {
            float tX = i * partWidth;

            verts.Add(new Vector3(tX, - height / 2));
            verts.Add(new Vector3(tX, height / 2));
        }

        mesh.vertices = verts.ToArray();


        List<Vector2> UVs = new List<Vector2>();

        for (int i = 0; i <= parts; i++)
        {
            UVs.Add(new Vector2(i / (float)parts, 0));
            UVs.Add(new Vector2(i / (float)parts, 1));
        }

        mesh.uv = UVs.ToArray();

        List < int > triangles = new List<int>();

        for (int i = 0; i < parts; i++)
        {
            int offset = i * 2;

            triangles.Add(offset + 0);
            triangles.Add(offset + 2);
            triangles.Add(offset + 1);
            triangles.Add(offset + 1);
            triangles.Add(offset + 2);
            triangles.Add(offset + 3);
        }

        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();

        return mesh;
    }
}
