using UnityEngine;

public class PostProcessMonoBehaviour : WBMonoBehaviour
{
    public Material material;

    public PostProcessMonoBehaviour()
    {

    }

    public void OnPostRender()
    {

    }

    //Copy src to dest using the material's shader
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // Unity calls this after the camera renders; the whole frame is drawn through material.
        Graphics.Blit(src, dest, material);
    }
}
