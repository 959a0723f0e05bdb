/*
 * Runs every rendered camera image through PostProcessMat, in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessExample : MonoBehaviour
{


    public Material PostProcessMat;


    void Awake()
    {
        if (PostProcessMat == null)
        {
            // With no material the component disables itself, so OnRenderImage is not called.
            enabled = false;
            return;
        }
        PostProcessMat.mainTexture = PostProcessMat.mainTexture;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // Blit copies src into dest through the material's shader.
        Graphics.Blit(src, dest, PostProcessMat);
    }
}
