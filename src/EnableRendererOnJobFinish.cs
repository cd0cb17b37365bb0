/*
 * Turns on the target renderer when a Finished message names the matching job.
 */
using UnityEngine;

public class EnableRendererOnJobFinish : MonoBehaviour
{
    public Renderer target;
    public string job = "TextureLoad";

    void Finished(string job)
    {
        if (this.job == job)
        {
            target.enabled = true;
        }
    }
}
