/*
 * An obstacle that starts its Open coroutine whenever an object whose root carries a Baselamper
 * enters its trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LaserField : Obstacle
{
    private Vector3[] ClosePositions;
    private Vector3[] OpenPositions;
    public LaserNode[] LaserNode;
    public float openSpeed = 1;
    public float OpenWidth;
    public float CloseWidth;

    IEnumerator Open()
    {
        yield return null;
    }

    void OnTriggerEnter(Collider other)
    {
        // Checking the root lets a collider on any child of the player count.
        if (other.transform.root.GetComponent<Baselamper>() != null)
        {
            StartCoroutine(Open());
        }
    }

}
