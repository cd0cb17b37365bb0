/*
 * When usingFacebook is false at Start, deactivates every object in facebookObjects; otherwise
 * leaves them untouched.
 */
using UnityEngine;

public class FacebookController : MonoBehaviour
{

    public bool usingFacebook;

    public GameObject[] facebookObjects;
    

	// Use this for initialization
	void Start () 
    {
        if(!usingFacebook)
            ShutdownFacebook();
	
	}

    void ShutdownFacebook()
    {

        foreach(GameObject gameObj in facebookObjects)
        {
            gameObj.SetActive(false);
        }
    }

}
