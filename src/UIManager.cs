/*
 * Finds the coin, distance and score panels by tag and hides the score panel at start. On every
 * frame in which Baselamper.isAlive is false, it hides the coin and distance panels and shows the
 * score panel.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

    GameObject coinsUI;
    GameObject distanceUI;
    GameObject scoreUI;

    // Use this for initialization
    void Start () {
        coinsUI = GameObject.FindGameObjectWithTag("coinPanel");
        distanceUI = GameObject.FindGameObjectWithTag("distancePanel");
        scoreUI = GameObject.FindGameObjectWithTag("scorePanel");
        scoreUI.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
	    if(Baselamper.isAlive == false)
        {
            coinsUI.SetActive(false);
            distanceUI.SetActive(false);
            scoreUI.SetActive(true);
        }
	}
}
