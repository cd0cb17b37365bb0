/*
 * Shows an outline on this object when a Target notification names it, and hides the outline on
 * any other Target notification. It does this by setting _OutlinePower to MaximumOutlineStrength
 * or 0.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class OutlineControl : LogicListener
{
    public float MaximumOutlineStrength = 0.005f;

    private HashSet<Material> objectMaterials;

    private HashSet<Material> ObjectMaterials
    {
        get
        {
            // The materials are gathered once, on first use, from every child renderer. Because
            // they are kept in a set, a shared material is touched only once. Renderers added
            // later are not picked up.
            if (objectMaterials == null)
            {
                objectMaterials = new HashSet<Material>();
                Renderer[] rs = GetComponentsInChildren<Renderer>();
                for (int i = 0, l = rs.Length; i < l; ++i)
                {
                    objectMaterials.UnionWith(rs[i].materials);
                }
            }
            return objectMaterials;
        }
    }

    private bool OutlineActived
    {
        get
        {
            HashSet<Material>.Enumerator enumerator = ObjectMaterials.GetEnumerator();
            // Only the first material in set order is checked, and the comparison uses exact float
            // equality.
            return enumerator.MoveNext() && enumerator.Current.GetFloat("_OutlinePower") == MaximumOutlineStrength;
        }
        set
        {
            foreach (Material mat in ObjectMaterials)
            {
                mat.SetFloat("_OutlinePower", value ? MaximumOutlineStrength : 0);
            }
        }
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        // Checking for changes in the targeted gameobject
        if (IsTargetEvent(logicEvent))
        {
            OutlineActived = IsTargetted(logicEvent);
        }
    }

    public bool IsTargetEvent(CustomEvent info)
    {
        return (string)info["Type"] == "Notification" && (string)info["Notification"] == "Target";
    }

    public bool IsTargetted(CustomEvent info)
    {
        // A missing Target key counts as not targeted. The this != null test uses Unity's check
        // for destroyed components.
        return this != null && info.ContainsKey("Target") && (GameObject)info["Target"] == this.gameObject;
    }
}
