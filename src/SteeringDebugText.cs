/*
 * Each frame, looks up the object tagged Player and shows its current steering value on this
 * object's UI Text, leaving the text unchanged while none exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class SteeringDebugText : MonoBehaviour {
    private LamperMovement lamper
    {
        get
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            return player == null ? null : player.GetComponent<LamperMovement>();
        }
    }

    private Text text;

    void Start()
    {
        this.text = this.GetComponent<Text>();
    }

    void Update()
    {
        var lamper = this.lamper;
        if (lamper != null)
        {
            text.text = "Steer: " + lamper.currentSteering.ToString();
        }
    }
}
