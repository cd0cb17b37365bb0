/*
 * Follows the target along the trail of positions its LamperMovement records, placing the camera
 * followDistance of path length behind the newest point. On a target change it takes that trail
 * list itself, seeds it with QueueLength points behind the target and builds a layer mask of Chunk
 * and Environment. Each LateUpdate, while the target is set and Baselamper.isAlive, it finds that
 * trail point and pulls it forward if such a collider lies along the camera's forward ray. It then
 * eases the camera there and drops the oldest trail point.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathingCamera : AbstractCamera
{
    private int layers;
    public int QueueLength;
    
    private Transform targetTransform;
    protected Transform TargetTransform
    {
        get
        {
            if (targetTransform == null)
            {
                targetTransform = Target.transform;
            }

            return targetTransform;
        }
    }

    private Transform CameraTransform;
    private List<Vector3> path;

    protected override void OnTargetChange(GameObject Target)
    {
        var lamperMovement = Target.GetComponent<LamperMovement>();
        // This is the same list object LamperMovement fills. Points it adds show up here, and
        // RemoveAt in LateUpdate removes them from its list too.
        path = lamperMovement.TrailPositions;

        for (int i = 0; i < QueueLength; i++)
        {
            // Point i sits currentSpeed*0.001*(QueueLength-i) behind the target, so the list runs
            // from farthest and oldest to nearest and newest. With QueueLength 3 and speed 10 the
            // offsets are 0.03, 0.02 and 0.01.
            path.Add(
                Target.transform.position + //center of the circle
                -Target.transform.forward * lamperMovement.currentSpeed * 0.001f * (QueueLength-i) //the ring at the correct location in time
                );
        }

        transform.position = Target.transform.position + -Target.transform.forward * lamperMovement.currentSpeed * Time.fixedDeltaTime * QueueLength;

        // One bit per layer index; the raycast hits only these two layers.
        layers = 1 << LayerMask.NameToLayer("Chunk") | 1 << LayerMask.NameToLayer("Environment");
    }

    void Start()
    {
        CameraTransform = transform;
    }

    float Distance
    {
        get
        {
            return Vector3.Distance(TargetTransform.position, CameraTransform.position);
        }
    }

    void LateUpdate()
    {
        if (Target != null && Baselamper.isAlive)
        {
            var pointBehindTarget = CalculateExactDistancePointFromLamper();
            pointBehindTarget = MoveLamperAwayFromWall(pointBehindTarget);

            CameraTransform.position = pointBehindTarget;
            path.RemoveAt(0);
        }
    }

    private Vector3 MoveLamperAwayFromWall(Vector3 ExactDistancePointFromLamper)
    {
        Vector3 newPosition;

        float distanceToFutureLamper = Vector3.Distance(Target.transform.position, ExactDistancePointFromLamper);
        Ray ray = new Ray(ExactDistancePointFromLamper, transform.forward);

        var planeProjection = Vector3.ProjectOnPlane(transform.forward, Vector3.forward);
        RaycastHit hit;
        // The ray goes from the candidate point along the camera's forward, limited to the
        // distance to the target.
        if (distanceToFutureLamper > 0 && Physics.Raycast(ray, out hit, distanceToFutureLamper, layers))
        {
            var missingLength = distanceToFutureLamper - hit.distance;
            // The point moves forward by the hidden length, along the camera's forward with its
            // world z part removed. A Lerp factor of deltaTime*20 covers about a third of the gap
            // per frame at 60 fps.
            newPosition = Vector3.Lerp(CameraTransform.position, ExactDistancePointFromLamper - planeProjection * missingLength, Time.deltaTime * 20);
        }
        else
        {
            newPosition = Vector3.Lerp(CameraTransform.position, ExactDistancePointFromLamper, Time.deltaTime * 20);
        }
        return newPosition;
    }

    private Vector3 CalculateExactDistancePointFromLamper()
    {
        float totalDistance = 0;
        float previousDistance = 0;
        
        Vector3 pointBehindTarget;
        int currentIndex = path.Count - 1;
        // Walks back from the newest point, summing segment lengths until the sum passes
        // followDistance; previousDistance holds the sum before the last segment. With
        // followDistance 2 and segments 1.5 then 1.0, the sums are 1.5 and 2.5, giving percentage
        // 0.5, the middle of the second segment. If the trail is shorter than followDistance, the
        // clamp puts the point at the oldest entry.
        for (; currentIndex > 0 && totalDistance <= followDistance; currentIndex--)
        {
            previousDistance = totalDistance;
            totalDistance += Vector3.Distance(path[currentIndex - 1], path[currentIndex]);
        }
        currentIndex++;
        if (currentIndex != 0)
        {
            var percentage = Mathf.Clamp01((followDistance - previousDistance) / (totalDistance - previousDistance));
            pointBehindTarget = Vector3.Lerp(path[currentIndex], path[currentIndex - 1], percentage);
        }
        else
        {
            pointBehindTarget = path[currentIndex];
        }
        return pointBehindTarget;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        // Green marks followDistance behind the camera, and red the same length in front of it.
        Gizmos.DrawLine(transform.position, transform.position - transform.forward * followDistance);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position - transform.forward * followDistance * -1f, transform.position);
    }
}
