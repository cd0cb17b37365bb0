using UnityEngine;

public class TutorialLamper : MonoBehaviour
{
    Animator lamper;
    // Use this for initialization
    void Start()
    {
        lamper = GetComponent<Animator>();
        // Sets the player animator flying as soon as the scene starts.
        lamper.SetTrigger("fly");
    }
}
