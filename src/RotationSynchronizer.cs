/*
 * Keeps rotations in step within numbered groups. Each instance adds itself to a static per-group
 * list in Start. Every frame, any instance flagged isSource writes its axis-scaled Euler angles to
 * every member of its group, itself included. Receivers copy only the axes whose ReceiveFilter
 * component is nonzero. Destroyed members are pruned while syncing. Awake creates the shared
 * dictionary before any Start writes into it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotationSynchronizer : MonoBehaviour
{

    public int group;
    public bool isSource;

    public Vector3 EmitAmplifier;
    public Vector3 ReceiveFilter;

    /// <summary>
    /// Static, so it is shared by every instance and outlives scene changes. It maps group number
    /// to members.
    /// </summary>
    static Dictionary<int, List<RotationSynchronizer>> syncDictionary;

    Transform objectTransform;
    Transform ObjectTransform
    {
        get
        {
            if (objectTransform == null)
            {
                this.objectTransform = this.transform;
            }
            return objectTransform;
        }
    }
    /// <summary>
    /// Scales each Euler axis by EmitAmplifier. For example, angles (10, 90, 0) with an amplifier
    /// of (1, 2, 0) give (10, 180, 0). The default zero amplifier emits all zeros.
    /// </summary>
    Vector3 Rotation
    {
        get
        {
            var eulerAngles = ObjectTransform.rotation.eulerAngles;
            eulerAngles.x *= EmitAmplifier.x;
            eulerAngles.y *= EmitAmplifier.y;
            eulerAngles.z *= EmitAmplifier.z;

            return eulerAngles;
        }
        // Starts from the current angles and overwrites only the axes whose filter is nonzero, so
        // zero-filter axes keep their own rotation.
        set
        {
            var eulerAngles = ObjectTransform.rotation.eulerAngles;
            if (ReceiveFilter.x != 0)
                eulerAngles.x = value.x;
            if (ReceiveFilter.y != 0)
                eulerAngles.y = value.y;
            if (ReceiveFilter.z != 0)
                eulerAngles.z = value.z;

            ObjectTransform.rotation = Quaternion.Euler(eulerAngles);
        }
    }
    void Awake()
    {
        // Initialize
        if (syncDictionary == null)
        {
            syncDictionary = new Dictionary<int, List<RotationSynchronizer>>();
        }
    }

    void Start()
    {
        // Creates the group's list when its first member registers.
        if (!syncDictionary.ContainsKey(group))
            syncDictionary[group] = new List<RotationSynchronizer>();

        // Set my self into dictionary at my group.
        syncDictionary[group].Add(this);
    }


    /// <summary>
    /// Destroyed Unity objects compare equal to null, which marks them for removal. Removal runs
    /// from the highest index down so earlier indices stay valid. For example, indices [1, 3] are
    /// removed as 3, then 1.
    /// </summary>
    void Synchronize()
    {
        // Get synchronizers at my group.
        var synchronizers = syncDictionary[group];

        // temporary container for destroyed items (for optimization).
        var removingIndicies = new List<int>();

        // Check the synchronizers.
        for (int i = 0, count = synchronizers.Count; i < count; i++)
        {
            // If it was null?
            if (synchronizers[i] == null)
                removingIndicies.Add(i);
            else
                // Reset rotation.
                synchronizers[i].Rotation = Rotation;
        }

        // Remove all destroyed items.
        for (int i = removingIndicies.Count - 1, j = 0; i >= j; i--)
            synchronizers.RemoveAt(removingIndicies[i]);
    }

    void Update()
    {
        if (isSource)
            Synchronize();
    }


}
