/*
 * Spawns a prefab ahead of the player when a "TutorialEvent" names that prefab in its "Spawn" key.
 * The spawn point lies on the player's path at the z it is expected to reach after
 * ApproximatedTimeBeforeReach seconds at its current speed, shifted by offset and rotated by
 * initialRotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Norlanor.Framework;

public class ObjectSpawner : Base
{
    LamperMovement lamper;
    public float ApproximatedTimeBeforeReach;
    public Vector3 offset;
    public Vector3 initialRotation;
    public GameObject prefab;

    /// <summary>
    /// Resolved on first use and cached. It stays null, and is looked up again on the next access,
    /// while no object tagged "Player" exists. The component is taken from Baselamper.Instance, not
    /// from the tagged object.
    /// </summary>
    LamperMovement Lamper
    {
        get
        {
            if (lamper == null)
            {
                GameObject lamperGO = GameObject.FindGameObjectWithTag("Player");
                if (lamperGO != null)
                {
                    lamper = Baselamper.Instance.GetComponent<LamperMovement>();
                }
            }

            return lamper;
        }
    }

    Vector3 ObjectPosition
    {
        get
        {
            // x and y are fixed at 0. Example: player z 10, currentSpeed 6,
            // ApproximatedTimeBeforeReach 2 gives z 22.
            return new Vector3(0, 0, Lamper.transform.position.z + Lamper.currentSpeed * ApproximatedTimeBeforeReach);
        }
    }

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
    }

    protected override IEnumerable<Channel> Channels
    {
        get
        {
            return new Channel[] {
                new Channel("TutorialEvent", this.LogicEventHandler),
            };
        }
    }

    public void Spawn()
    {
        Instantiate(prefab, ObjectPosition + offset, Quaternion.Euler(initialRotation));
    }

    void LogicEventHandler(CustomEvent logicEvent)
    {
        // Matches on the prefab asset's name, so several spawners can share the channel and each
        // reacts only to its own prefab.
        if (logicEvent.ContainsKey("Spawn") && (string)logicEvent["Spawn"] == prefab.name)
        {
            if (logicEvent.ContainsKey("ApproximatedTimeBeforeReach"))
            {
                // The value must be a string. float.Parse uses the current culture and throws on
                // text it cannot read. The parsed time stays in the field for later spawns.
                string value = (string)logicEvent["ApproximatedTimeBeforeReach"];
                ApproximatedTimeBeforeReach = float.Parse(value);
            }
            Spawn();
        }        
    }

}
