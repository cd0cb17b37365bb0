using UnityEngine;
using Norlanor.Framework;

/// <summary>
/// Turns the child sensors of a level segment on or off depending on how close the player is.
/// </summary>
public class SegmentHelper : Base
{
    //This is the maximum distance between a segment and the player before the sensor should be disabled.
    public int maxDistance = 40;
    //SqrMagnitude saves a square root. When we only need to know whether a certain distance is larger than the max, we can use the square magnitudes to save the interpreter from doing a square root on our distance.
    private int squaredMaxDistance;

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
        // Computed once in OnAwake, so changing maxDistance later has no effect; 40 gives 1600.
        squaredMaxDistance = maxDistance * maxDistance;
    }

    private void Handler(CustomEvent ne)
    {
        if (ne.ContainsKey("LamperPosition"))
        {
            Vector3 lamperPosition = (Vector3)ne["LamperPosition"];
            // Compares squared lengths; a player 30 units away gives 900, under 1600, so sensors
            // turn on.
            Vector3 dist = lamperPosition - transform.position;
            float sqrDist = dist.sqrMagnitude;

            //If the distance between the segment and the player is less than the max distance, turn on all sensors in the segment.
            if (sqrDist < squaredMaxDistance)
            {
                // Only direct children are toggled; deeper descendants follow their parent's
                // active state.
                foreach (Transform sensor in transform)
                {
                    sensor.gameObject.SetActive(true);
                }
            }
            //Otherwise turn them off.
            else
            {
                foreach (Transform sensor in transform)
                {
                    sensor.gameObject.SetActive(false);
                }
            }
        }
    }

    protected override System.Collections.Generic.IEnumerable<Channel> Channels
    {
        get
        {
            return new Channel[] { new Channel("PlayerMovement", Handler) };
        }
    }
}
