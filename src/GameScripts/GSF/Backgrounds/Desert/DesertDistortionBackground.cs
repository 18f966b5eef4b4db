/*
 * Adds a post-process component to a depth-3 background camera and gives it the
 * DESERT_DISTORTION_MATERIAL material. It adds no layers, so its visible effect comes from that
 * component alone.
 */
using UnityEngine;
using PuzzleRush;

public class DesertDistortionBackground : AbstractBackground
{
    private PostProcessMonoBehaviour _postProcessMonoBehaviour;

    public DesertDistortionBackground(ZoomableCamera zoomableCamera) : base(zoomableCamera, "Background", "DesertDistortionBackgroundCamera", "DesertDistortionBackgroundContainer")
    {
        _postProcessMonoBehaviour          = _camera.gameObject.AddComponent<PostProcessMonoBehaviour>();
        _camera.depth                      = 3.0f;
        _camera.clearFlags                 = CameraClearFlags.Depth;
        _container.transform.position      = new Vector3(0.0f, 0.0f, 300.0f);
        _postProcessMonoBehaviour.material = (Material)Singleton<ResourceManager>.instance.GetRawByName("DESERT_DISTORTION_MATERIAL");
    }

    protected override void _AddLayers()
    {

    }
}
