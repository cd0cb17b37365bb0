/*
 * Writes a Vector4 to the _Offset property of each of this renderer's materials, and resets it to
 * zero on the id-th teleport notification.
 */
using UnityEngine;
using System.Collections.Generic;

public class OffsetModifier : LogicListener
{
    public Vector4 offset;
    public int id;

    private int tpCount = 0;
    private List<Material> materials;

    private Vector4 Offset
    {
        get
        {
            return offset;
        }
        set
        {
            offset = value;
            materials.ForEach(material => material.SetVector("_Offset", offset));
        }
    }

    void Start()
    {
        // Renderer.materials returns this renderer's own material copies, so the change stays on
        // this object.
        materials = new List<Material>(GetComponent<Renderer>().materials);
        Offset = offset;
    }

    /// <summary>
    /// tpCount counts only Teleported notifications, because the &amp;&amp; skips it for other
    /// events. It is compared before it is incremented, so with id 2 the third teleport clears the
    /// offset.
    /// </summary>
    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        // Teleporter notifications
        if ((string)logicEvent["Type"] == "Notification" &&
            (string)logicEvent["Notification"] == "Teleported" &&
            tpCount++ == id)
        {
            Offset = Vector4.zero;
        }
    }
}
