/*
 * In Start, compares the current local time with the parsed date and deactivates the object after
 * that moment when hideOnExpire is set, or before it when displayOnlyOnExpire is set.
 */
using UnityEngine;

public class ExpirationLogic : MonoBehaviour {

    public bool displayOnlyOnExpire;
    public bool hideOnExpire;
    public string date;
	// Use this for initialization
	void Start () {
        // DateTime.Parse uses the current culture and throws on text it cannot parse; at an
        // exactly equal time neither test passes.
        if ( System.DateTime.Now > System.DateTime.Parse(date) && hideOnExpire)
            gameObject.SetActive(false);

        if (System.DateTime.Now < System.DateTime.Parse(date) && displayOnlyOnExpire)
            gameObject.SetActive(false);	
	}
}
