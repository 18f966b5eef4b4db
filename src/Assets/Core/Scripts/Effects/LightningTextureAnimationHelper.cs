/*
 * Scrolls the main texture of this object's renderer sideways to textureXOffset every frame,
 * including in the editor. The material copy is registered with MaterialUtil and released on
 * destroy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightningTextureAnimationHelper : MonoBehaviour
{
    public float textureXOffset = 0;

    private Material _material;


    void Start()
    {
        // Cleared first so that, on an object without a Renderer, Update does nothing.
        _material = null;

        Renderer renderer = gameObject.GetComponent<Renderer>();

        if (renderer != null)
        {
            _material = renderer.material;

            MaterialUtil.AddMaterial(this, _material);
        }
    }

    void OnDestroy()
    {
        MaterialUtil.CleanupMaterials(this);
    }

    void Update()
    {
        if (_material != null)
        {
            _material.SetTextureOffset("_MainTex", new Vector2(textureXOffset, 0));
        }
    }
}
