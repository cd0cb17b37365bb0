using UnityEngine;

public class ResetToZeroOnTap : MonoBehaviour
{

    Vector3 startPosition;

    // Use this for initialization
    void Start()
    {
        // Lets a tap count as a left mouse click, so the Update check also responds to touch.
        Input.simulateMouseWithTouches = true;
        // The local position is captured once, so each click snaps back to where the object
        // started.
        startPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            transform.localPosition = startPosition;
        }
    }
}
