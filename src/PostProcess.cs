/*
 * Runs each rendered camera image through material's shader into the destination.
 */
using UnityEngine;

public class PostProcess : MonoBehaviour {
    public Material material;
	
    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }

}
