/*
 * At start, if CheckIsLocked sits on this object or a parent and the current level differs from
 * its threshold, sets this renderer's material alpha to 0.8 and keeps its RGB.
 */
using UnityEngine;

public class RenderSelection : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        if (gameObject.GetComponentInParent<CheckIsLocked>() != null && PlayerData.GetCurrentLevel() != gameObject.GetComponentInParent<CheckIsLocked>().threshold)
        {
            gameObject.GetComponent<Renderer>().material.color = new Color(gameObject.GetComponent<Renderer>().material.color.r, gameObject.GetComponent<Renderer>().material.color.g, gameObject.GetComponent<Renderer>().material.color.b, 0.8f);
        }
    }

	// Update is called once per frame
	void Update () {
	
	}
}
