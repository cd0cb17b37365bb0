/*
 * Moves the object forward along world Z each frame while alive, steers it sideways toward where
 * the camera holder faces, and appends every resulting position to TrailPositions. Update calls
 * RegularMovement, which computes a lateral step (LamperSteering) and a forward step
 * (MoveDistance). It then raycasts both against the Chunk and Environment layers so the object
 * stops short of surfaces and slides along them, applies an optional lean drift, and adds the
 * forward step. PushLamper runs the same collision handling for an external push. Speed combines
 * currentSpeed, the boost multiplier and SpeedBoost, capped by SpeedCap.
 */
using UnityEngine;
using System.Collections.Generic;

public class LamperMovement : MonoBehaviour
{
    public LamperMovement.Stats LamperStats;

    /// <summary>
    /// Sideways offset for the current frame, rebuilt every frame, with its component along the Z
    /// axis removed; WallAvoidance adds it to the position.
    /// </summary>
    public Vector3 LamperSteering = Vector3.zero;
    /// <summary>
    /// Forward offset for the current frame; ObstacleAvoidance may redirect it along a hit surface
    /// before RegularMovement applies it.
    /// </summary>
    public Vector3 MoveDistance = Vector3.zero;
    public bool CanFlyAnyDirection = true;
    public bool isAlive = true;

    public float WallAvoidanceDistance = 0.5f;
    /// <summary>
    /// Upper bound applied in Speed; while it stays 0, Speed is at most 0.
    /// </summary>
    public float SpeedCap;

    public bool rotateLamper = true;
    public bool rotateMovement;
    public float degreesPerStep = 8f;
    public float SpeedBoostMuliplier = 1.3f;

    /// <summary>
    /// Bitmask of the Chunk and Environment layers, built in Awake and used by both avoidance
    /// raycasts.
    /// </summary>
    public int layers;
    public float currentSteering;
    /// <summary>
    /// Grows by one entry for every frame the object is alive.
    /// </summary>
    public List<Vector3> TrailPositions = new List<Vector3>();

    private Vector3 forward = Vector3.zero;

    private float m_currentSpeed;
    private float speedBoost;
    private Vector3 prevForward;
    // Run Information
    private Transform cameraHolderTransform;
    private Transform lamperTransform;

    public Transform LamperTransform
    {
        get
        {
            if (lamperTransform == null)
            {
                lamperTransform = transform;
            }

            return lamperTransform;
        }
    }

    public float SpeedBoost
    {
        get
        {
            return speedBoost;
        }
        set
        {
            speedBoost = value;
            if (speedBoost < 0)
            {
                speedBoost = 0;
            }
        }
    }

    public float Speed
    {
        get
        {
            float bonusSpeed = BoostSystem.IsFabulous ? SpeedBoostMuliplier : 1;
            // Example: currentSpeed 10, IsFabulous true, multiplier 1.3 and SpeedBoost 2 give 15,
            // which a SpeedCap of 14 reduces to 14.
            return Mathf.Min((bonusSpeed * currentSpeed + SpeedBoost), SpeedCap);
        }
    }

    private GameObject CameraHolder
    {
        get
        {
            return GetComponent<Baselamper>().CameraHolder;
        }
    }

    /// <summary>
    /// Resolved once on first access and cached, so a camera target set later is not picked up;
    /// uses the AbstractCamera's target transform when one is set, else the holder itself.
    /// </summary>
    private Transform CameraHolderTransform
    {
        get
        {
            if (cameraHolderTransform == null)
            {
                AbstractCamera cam = CameraHolder.transform.GetComponent<AbstractCamera>();
                if (cam.OculusTarget == null)
                {
                    cameraHolderTransform = CameraHolder.transform;
                }
                else
                {
                    cameraHolderTransform = cam.OculusTarget.transform;
                }
            }

            return cameraHolderTransform;
        }
    }

    public float currentSpeed
    {
        get
        {
            return m_currentSpeed;
        }

        set
        {
            // Infinite values are ignored and the previous speed is kept.
            if (!float.IsInfinity(value))
            {
                m_currentSpeed = value;
            }
        }
    }

    // Turns the lamper on or off
    public void LamperMovementSetAlive(bool aliveValue)
    {
        isAlive = aliveValue;
    }
    // ----*
    // MONOBEHAVIOR FUNCTIONS 
    // ----*

    private void Awake()
    {
        layers = (1 << LayerMask.NameToLayer("Chunk") | 1 << LayerMask.NameToLayer("Environment"));
    }

    // Update is called once per frame
    private void Update()
    {
        if (isAlive)
        {
            RegularMovement();
            TrailPositions.Add(LamperTransform.position);
        }
    }

    public void PushLamper(Vector3 direction, float amount)
    {
        Vector3 raycastForward = Vector3.forward;

        float deltaTime = Time.deltaTime;
        direction = direction.normalized * amount;
        // Only the part of the push off the Z axis steers, scaled by currentSteering and the frame
        // time rather than by Speed.
        LamperSteering = Vector3.ProjectOnPlane(direction, raycastForward);
        LamperSteering *= currentSteering * deltaTime;
        RaycastHit hit;
        int layers = (1 << LayerMask.NameToLayer("Chunk") | 1 << LayerMask.NameToLayer("Environment"));
        if (Physics.Raycast(LamperTransform.position, LamperSteering.normalized, out hit, LamperSteering.magnitude + WallAvoidanceDistance, layers))
        {
            Vector3 rotatedNormal = Vector3.ProjectOnPlane(hit.normal, raycastForward);
            LamperTransform.position = hit.point + (-LamperSteering.normalized * WallAvoidanceDistance);
            LamperSteering = Vector3.ProjectOnPlane(LamperSteering, rotatedNormal);
        }
        LamperTransform.position += LamperSteering;


        // Forward travel uses the length of the push's Z component, so the step always points
        // toward +Z even for a push pointing backward.
        float force = Vector3.Project(direction, raycastForward).magnitude;
        MoveDistance = deltaTime * force * Vector3.forward;
        if (Physics.Raycast(LamperTransform.position, raycastForward, out hit, MoveDistance.magnitude + WallAvoidanceDistance, layers) && hit.transform.tag != "Exit")
        {
            Debug.DrawRay(LamperTransform.position, Vector3.ProjectOnPlane(raycastForward, hit.normal), Color.magenta);
            Vector3 newMoveDistance = Vector3.ProjectOnPlane(raycastForward, hit.normal).normalized;
            float temp = Vector3.Project(newMoveDistance, raycastForward).magnitude;
            temp = (MoveDistance.magnitude / temp);
            if (newMoveDistance != Vector3.zero)
            {
                newMoveDistance *= temp;
                MoveDistance = newMoveDistance;
            }

            LamperTransform.position = hit.point + (-raycastForward.normalized * WallAvoidanceDistance);
        }
        LamperTransform.position += MoveDistance;
    }

    /// <summary>
    /// Calculates the direction of lamper
    /// </summary>
    private void CalculateSteering()
    {
        float steering = LamperStats.Steering;

        // Keeps the camera's look direction off the Z axis; e.g. camera forward (0.6, 0, 0.8),
        // Speed 10, Steering 1, deltaTime 0.02 gives a step of (0.12, 0, 0).
        LamperSteering = Vector3.ProjectOnPlane(CameraHolderTransform.forward, forward) * Speed * steering * Time.deltaTime;
    }

    /// <summary>
    /// Calculates the movedistance per frame
    /// </summary>
    private Vector3 CalculateMoveDistance()
    {
        if (!CanFlyAnyDirection)
        {
            return Time.deltaTime * Speed * Vector3.forward;
        }

        // Keeps only the Z part of the camera's look, so looking 60 degrees off Z halves the
        // forward step (cos 60 = 0.5), and looking backward moves backward.
        return Vector3.Project(CameraHolderTransform.forward * Speed * Time.deltaTime, forward);
    }

    /// <summary>
    /// Calculate Movemdistance and wallAvoidance in terms of obstacles and walls
    /// </summary>
    private void CalculateAvoidance()
    {
        WallAvoidance();
        ObstacleAvoidance();
    }

    private void WallAvoidance()
    {
        RaycastHit hit;
        // On a hit, the position is set WallAvoidanceDistance short of the hit point, and the
        // steering loses its component along the wall normal so the object slides instead of
        // entering the wall.
        if (Physics.Raycast(LamperTransform.position, LamperSteering.normalized, out hit, LamperSteering.magnitude + WallAvoidanceDistance, layers))
        {
            Vector3 rotatedNormal = Vector3.ProjectOnPlane(hit.normal, forward);
            LamperTransform.position = hit.point + (-LamperSteering.normalized * WallAvoidanceDistance);
            LamperSteering = Vector3.ProjectOnPlane(LamperSteering, rotatedNormal);
        }

        LamperTransform.position += LamperSteering;
    }

    private void ObstacleAvoidance()
    {
        RaycastHit hit;
        int layerLamperUnlock = 1 << LayerMask.NameToLayer("LamperUnlock");
        // Also tests the LamperUnlock layer; hits tagged Exit are passed through without
        // adjustment.
        if (Physics.Raycast(LamperTransform.position, forward, out hit, MoveDistance.magnitude + WallAvoidanceDistance, layers | layerLamperUnlock) && hit.transform.tag != "Exit")
        {
            Vector3 newMoveDistance = Vector3.ProjectOnPlane(forward, hit.normal).normalized;
            float temp = Vector3.Project(newMoveDistance, forward).magnitude;
            // Rescales the surface-aligned direction so forward progress matches the original
            // step; e.g. a direction whose forward part is 0.5 and a step of 0.2 give length 0.4.
            // When the surface faces straight back the direction is zero and MoveDistance is left
            // unchanged.
            temp = (MoveDistance.magnitude / temp);
            if (newMoveDistance != Vector3.zero)
            {
                newMoveDistance *= temp;
                MoveDistance = newMoveDistance;
            }

            LamperTransform.position = hit.point + (-forward.normalized * WallAvoidanceDistance);
        }
    }

    private void RotateLamper()
    {
        if (rotateLamper)
        {
            // Uses the cached field directly; it is filled because CalculateSteering reads the
            // property earlier in RegularMovement.
            LamperTransform.rotation = Quaternion.RotateTowards(transform.rotation, cameraHolderTransform.rotation, degreesPerStep);
        }

        float rotationZ = Mathf.Abs(LamperTransform.rotation.z);
        // Compares the quaternion's z component, not an angle in degrees.
        if (rotateMovement && rotationZ > 0.05)
        {
            float theta = Vector3.Angle(Vector3.up, (LamperTransform.rotation * Vector3.up).normalized);
            Vector3 cross = Vector3.Cross(Vector3.up, (LamperTransform.rotation * Vector3.up).normalized);
            // The cross product's z is positive when the object's up leans toward -X, so the angle
            // becomes negative for a left lean.
            if (cross.z > 0)
            {
                theta = -theta;
            }

            // Example: a 40 degree right lean moves both the object and camera holder 0.025 up and
            // 0.025 right; a left lean moves 0.025 up and 0.025 left.
            Vector3 resultVector = Vector3.up * Mathf.Abs(theta / 80f) * 0.05f + Vector3.right * (theta / 80f) * 0.05f;
            LamperTransform.position += resultVector;
            cameraHolderTransform.position += resultVector;
        }
    }

    /// <summary>
    /// General movement, including steering, MoveDistance(with wall and obstacle avoidance)
    /// </summary>
    private void RegularMovement()
    {
        // Order matters: ObstacleAvoidance reads the MoveDistance just computed, and WallAvoidance
        // moves the object before the forward step is added.
        forward = Vector3.forward;
        CalculateSteering();
        MoveDistance = CalculateMoveDistance();
        CalculateAvoidance();
        RotateLamper();

        LamperTransform.position += MoveDistance;
    }
    // SERIALIZED

    [System.Serializable]
    public class Stats
    {
        public MinMax Speed;
        public float Steering;

        public Stats()
        {
        }
    }

    [System.Serializable]
    public struct MinMax
    {
        public float min;
        public float max;
    }
}
