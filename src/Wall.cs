using System.Collections;
using UnityEngine;

public class Wall : MonoBehaviour
{

    /// <summary>
    /// Setting CurrentState to a different value starts a new movement coroutine.
    /// </summary>
    public enum State { ToOrigin, ToDestination, Idle };

    public Vector3 Destination;
    public Vector3 Origin;
    public float RequiredTime = 1f;

    private Transform objectTransform;
    private float timePassed;
    private State state = State.Idle;
    // The last movement set; an idle wall rests at its end.
    private State leg = State.ToDestination;

    private Vector3 MovementVector
    {
        get
        {
            switch(CurrentState)
            {
                case State.ToDestination:
                    // Velocity per second. Origin (0,0,0), Destination (0,0,4) and RequiredTime 2
                    // give (0,0,2). RequiredTime must not be zero.
                    return (Destination - Origin) / RequiredTime;

                case State.ToOrigin:
                    return (Origin - Destination) / RequiredTime;

                case State.Idle:
                    return Vector3.zero;
                default:
                    return Vector3.zero;
            }
        }
    }

    private Transform ObjectTransform
    {
        get
        {
            // Cached on first access.
            if (objectTransform == null)
                objectTransform = transform;

            return objectTransform;
        }
    }


    /// <summary>
    /// Reads world position but writes local position; they agree only when the parent adds no
    /// offset.
    /// </summary>
    public Vector3 Position
    {
        get
        {
            return ObjectTransform.position;
        }
        set
        {
            ObjectTransform.localPosition = value;
        }
    }

    private float TimePassed
    {
        get
        {
            return timePassed;
        }
        // Clamped to 0..RequiredTime so the exact equality check in WallMovement can be reached.
        set
        {
            timePassed = value;
            if (timePassed < 0)
                timePassed = 0f;
            else if (RequiredTime < timePassed)
                timePassed = RequiredTime;
        }
    }

    public State CurrentState
    {
        get { return state; }
        set
        {
            // Assigning the current state does nothing, so no duplicate coroutine starts.
            if (state == value)
                return;

            // A new leg starts where the wall stands: its elapsed time is the share already covered.
            if (value != State.Idle && value != leg)
            {
                TimePassed = RequiredTime - TimePassed;
                leg = value;
            }
            state = value;

            // An older coroutine leaves its loop once the state no longer matches the one it
            // started with.
            StartCoroutine(WallMovement(state));
        }
    }


    private Vector3 Target
    {
        get
        {
            // The start point of the current leg: Origin while heading to Destination, Destination
            // while heading to Origin; when idle, the end of the last leg.
            if (CurrentState == State.Idle)
                return leg == State.ToOrigin ? Origin : Destination;
            return CurrentState == State.ToDestination ? Origin : Destination;
        }
    }

    private IEnumerator WallMovement(State initialState)
    {
        while (CurrentState == initialState)
        {
            Position = Target + MovementVector * TimePassed;

            TimePassed += Time.deltaTime;
            if (TimePassed == RequiredTime)
                CurrentState = State.Idle;

            yield return null;
        }

        //make sure to min/max out at sources
        Position = Target + MovementVector * TimePassed;

        yield return null;
    }

    /// <summary>
    /// Each enable puts the wall at the local origin and restarts elapsed time.
    /// </summary>
    private void OnEnable()
    {
        Position = Vector3.zero;
        TimePassed = 0f;
        leg = State.ToDestination;
    }

}
