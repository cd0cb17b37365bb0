using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Searches and changes a transform's descendants.
/// </summary>
public static class HierarchyHelper
{
    /// <summary>
    /// Depth first; null when none matches.
    /// </summary>
    public static Transform FindDescendant(Transform root, Func<Transform, bool> match)
    {
        foreach (Transform child in root)
        {
            if (match(child))
            {
                return child;
            }
            Transform found = FindDescendant(child, match);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects the matching descendants first, so mutate may re-parent them.
    /// </summary>
    public static void MutateDescendants(Transform root, Func<Transform, bool> match, Action<Transform> mutate)
    {
        List<Transform> matches = new List<Transform>();
        Collect(root, match, matches);
        foreach (Transform trans in matches)
        {
            mutate(trans);
        }
    }

    private static void Collect(Transform root, Func<Transform, bool> match, List<Transform> matches)
    {
        foreach (Transform child in root)
        {
            if (match(child))
            {
                matches.Add(child);
            }
            Collect(child, match, matches);
        }
    }
}
