using UnityEngine;
using DigitalOpus.MB.Core;

/// <summary>
/// Mark a skinned mesh as updateWhenOffscreen = true. This script will then calculate the bounds 
/// using the bone transforms.
/// 
/// Bounds are updated in LateUpdate. Whent this happens Unity still doesn't know that the bounds
/// have changed. This changes will only take effect on the next frame.
/// </summary>
public class MB2_UpdateSkinnedMeshBoundsFromBones : MonoBehaviour
{
    SkinnedMeshRenderer smr;
    Transform[] bones;

    void Start()
    {
        smr = GetComponent<SkinnedMeshRenderer>();
        // Without a SkinnedMeshRenderer, smr stays null and Update does nothing.
        if (smr == null)
        {
            Debug.LogError("Need to attach MB2_UpdateSkinnedMeshBoundsFromBones script to an object with a SkinnedMeshRenderer component attached.");
            return;
        }
        // Need to do bounds update manually since we are using a skinned mesh
        bones = smr.bones;//hack in first version of Unity 5.0 to get around fact that smr.bones returns
                          // a new array every time its accessed for doing the upgrade animations.
        smr.updateWhenOffscreen = true;
        smr.updateWhenOffscreen = false;
    }


    /**
     * Need to do bounds update manually since we are using a skinned mesh.
     * Note. Unless you change the root bone or rootbonetransformid the smr bounds will update will only take effect on the next frame.
     * Think that is a Unity bug. 
     */
    void Update()
    {
        if (smr != null)
        {
            // Recomputes approximate bounds from the cached bones every frame; the result shows on
            // the next frame.
            MB3_MeshCombiner.UpdateSkinnedMeshApproximateBoundsFromBonesStatic(bones, smr);
        }
    }
}
