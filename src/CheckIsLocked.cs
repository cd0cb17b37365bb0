/*
 * Shows locked or unlocked display objects by comparing the player's highest level with threshold,
 * and dims an optional fade renderer to half alpha while locked. OnEnable sets the starting look,
 * and Update repeats the check every frame, so reaching the threshold while the object is shown
 * switches the display.
 */
using UnityEngine;

public class CheckIsLocked : MonoBehaviour {

    public GameObject locked;
    public GameObject unlocked;
    public int threshold;
    public GameObject fade;
    public int cost;


    // Use this for initialization
    void OnEnable () {
        // Below threshold only the unlocked object is hidden; the locked object is left as it is.
        if (PlayerData.GetHighLevel() < threshold)
        {
            if (unlocked != null)
                unlocked.SetActive(false);
            if(fade!=null)
            {
                // Only alpha changes; red, green and blue are read back from the current material
                // color.
                Color tempColor = new Color(fade.GetComponent<Renderer>().material.color.r, fade.GetComponent<Renderer>().material.color.g, fade.GetComponent<Renderer>().material.color.b, 0.5f);
                fade.GetComponent<Renderer>().material.color = tempColor;
            }
        }

        else if (PlayerData.GetHighLevel() >= threshold)
        {
            if (locked != null)
                locked.SetActive(false);
        }

    }
    void Update()
    {
        if (PlayerData.GetHighLevel() < threshold)
        {
            if (unlocked != null)
                unlocked.SetActive(false);
            if (fade != null)
            {
                Color tempColor = new Color(fade.GetComponent<Renderer>().material.color.r, fade.GetComponent<Renderer>().material.color.g, fade.GetComponent<Renderer>().material.color.b, 0.5f);
                fade.GetComponent<Renderer>().material.color = tempColor;
            }
        }

        else if (PlayerData.GetHighLevel() >= threshold)
        { 
            // At or above threshold, for example a high level of 5 with a threshold of 5, the
            // locked object is hidden, the unlocked one is shown and the fade goes back to full
            // alpha.
            if (locked != null)
                locked.SetActive(false);

            if (unlocked != null)
                unlocked.SetActive(true);

            if (fade != null)
            {
                Color tempColor = new Color(fade.GetComponent<Renderer>().material.color.r, fade.GetComponent<Renderer>().material.color.g, fade.GetComponent<Renderer>().material.color.b, 1f);
                fade.GetComponent<Renderer>().material.color = tempColor;
            }
        }
    }
}
