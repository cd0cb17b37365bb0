/*
 * Quits the application as soon as its object starts.
 */
using System.Timers;
using UnityEngine;

public class QuitImmediate : MonoBehaviour
{

    void Start()
    {
        Application.Quit();
    }

}
