/*
 * Turns on the target script when a Finished message names the matching job.
 */
using UnityEngine;

public class EnableTargetOnJobFinish : MonoBehaviour
{
    public MonoBehaviour script;
    public string job = "TextureLoad";

    void Finished(string job)
    {
        if (this.job == job)
        {
            script.enabled = true;
        }
    }
}
