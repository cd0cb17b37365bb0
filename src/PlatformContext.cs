/*
 * Two serializable field containers with no behaviour of their own: one holds moving-platform
 * contact state and settings, the other holds jump settings, jump state and timestamps.
 */
using UnityEngine;

[System.Serializable]
class MovingPlatform {
    public Transform hitPlatform;
    public Transform activePlatform;
    public Vector3 activeLocalPoint;
    public Vector3 activeGlobalPoint;
    public Quaternion activeLocalRotation;
    public Quaternion activeGlobalRotation;
    public Matrix4x4 lastMatrix;
    public Vector3 platformVelocity;
    public bool newPlatform;

    public bool enabled = true;

    public MovementTransferOnJump movementTransfer = MovementTransferOnJump.PermaTransfer;
}

[System.Serializable]
class Jumping {

    public bool enabled = true;

    public float baseHeight = 1.0f;
    public float extraHeight = 4.1f;
    public float perpAmount = 0;
    public float steepPerpAmount = 0.5f;

    public Vector3 jumpDir = Vector3.up;

    // Are we jumping? (Initiated with jump button and not grounded yet)
    public bool jumping = false;
    public bool holdingJumpButton = false;

    // LAST TIMES
    public float lastStartTime = 0.0f;
    /// <summary>
    /// Starts at -100 rather than 0, so before any press it reads as long before a game time of
    /// zero.
    /// </summary>
    public float lastButtonDownTime = -100;
}
