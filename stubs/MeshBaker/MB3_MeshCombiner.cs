// Stand-in for MeshBaker's MB3_MeshCombiner (an outside package): only the bounds-from-bones helper that the
// game calls, computing the bounds for real.
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public class MB3_MeshCombiner
    {
        /// <summary>
        /// Sets the renderer's local bounds to the box that holds every bone, in the space of its root bone
        /// (or of the renderer when it has none).
        /// </summary>
        public static void UpdateSkinnedMeshApproximateBoundsFromBonesStatic(Transform[] bones, SkinnedMeshRenderer smr)
        {
            if (bones == null || bones.Length == 0)
            {
                return;
            }
            Transform space = smr.rootBone != null ? smr.rootBone : smr.transform;
            Bounds bounds = new Bounds(space.InverseTransformPoint(bones[0].position), Vector3.zero);
            foreach (Transform bone in bones)
            {
                bounds.Encapsulate(space.InverseTransformPoint(bone.position));
            }
            smr.localBounds = bounds;
        }
    }
}
