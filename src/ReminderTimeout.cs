/*
 * After displayTime seconds of scaled time from Start, broadcasts a Hide notification on "Logic"
 * for a channel named after this GameObject.
 */
using UnityEngine;
using System.Collections;

public class ReminderTimeout : MonoBehaviour {
    public float displayTime;

	// Use this for initialization
	void Start () {
        StartCoroutine("TimeToHide");
	}

    IEnumerator TimeToHide()
    {
        float timer = 0;
        while (timer < displayTime)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        NotificationEvent ne = new NotificationEvent("Hide");
        ne["Channel"] = ValidateID(gameObject.name);
        CustomEventStream.Instance.Broadcast(ne, "Logic");
    }

    /// <summary>
    /// Strips a clone suffix by cutting the last seven characters, which is the length of
    /// "(Clone)". Example: "reminder_01(Clone)" becomes "reminder_01". The Contains test looks
    /// anywhere in the name, but the cut always comes from the end.
    /// </summary>
    string ValidateID(string id)
    {
        string ret = id;
        if (id.Contains("Clone"))
        {
            ret = id.Substring(0, id.Length - 7);

        }
        return ret;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
