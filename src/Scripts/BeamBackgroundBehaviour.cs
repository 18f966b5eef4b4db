/*
 * Scrolls a beam texture by writing a growing offset into the material's _OffsetY property each
 * frame, after Start applies the inspector sorting and colour.
 */
using UnityEngine;

public class BeamBackgroundBehaviour : MonoBehaviour {

    public int sortingOrder;
    public string sortingLayerName = "Beam";
    public float speed;
    public Color color;

    private Material _material;
    private float _y;

    private void Start() {
        Renderer renderer = gameObject.GetComponent<Renderer>();
        renderer.sortingOrder = sortingOrder;
        renderer.sortingLayerName = sortingLayerName;
        _material = renderer.material;
        _material.color = color;
    }

    private void Update() {

        _material.SetFloat("_OffsetY", _y);
        // Advanced after being written, so each frame shows last frame's offset; at speed 2 it
        // grows by 2 per second with no bound.
        _y += speed * Time.deltaTime;
    }
}
