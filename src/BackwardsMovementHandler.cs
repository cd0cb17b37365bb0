/*
 * Watches a free-flying player for travel against +z. Once a second it checks the heading; after a
 * backwards heading it waits until the player is ahead of where it was, or kills it with WrongWay
 * once it has drifted too far back. In the Tutorial scene the start and the end of this backwards
 * state are each broadcast as tutorial events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackwardsMovementHandler : LogicSpeaker
{
    private LamperMovement lamper;

    public LamperMovement Lamper
    {
        get
        {
            if(lamper == null)
            {
                lamper = GetComponent<LamperMovement>();
            }
            return lamper;
        }
    }

    private string scene;
    public string Scene
    {
        get
        {
            if(scene == null || scene == string.Empty)
            {
                scene = Application.loadedLevelName;
            }
            return scene;
        }
    }

    private float backwardsCheckTimer;
    private Vector3 lampersOldPos;
    private bool waitingForCorrection;

    // sum of pixels the player can move back
    private float maxBackwardsMovement = 15;

	// Use this for initialization
	void Start () {
        if (!Lamper.CanFlyAnyDirection)
        {
            // Players that cannot fly in every direction have no need for the check, so the
            // component removes itself.
            Destroy(this);
        }
    }
	
	// Update is called once per frame
	void Update () {
        LamperBackwardsCheck();
    }
    

    void LamperBackwardsCheck()
    {
        backwardsCheckTimer += Time.deltaTime;

        if (backwardsCheckTimer > 1f && !waitingForCorrection)
        {
            backwardsCheckTimer = 0;

            float angle = Vector3.Angle(Vector3.forward, Lamper.LamperTransform.forward);

            // More than 90 degrees from world forward means the heading has a negative z
            // component.
            if (angle > 90)
            {
                lampersOldPos = Lamper.LamperTransform.position;
                waitingForCorrection = true;

                if(Scene == "Tutorial")
                {
                    CustomEvent tutorialEvent = new CustomEvent("TutorialNotification");
                    tutorialEvent["TutorialNotification"] = "BackwardsMovement";
                    CustomEventStream.Instance.Broadcast(tutorialEvent,"TutorialEvent");
                }
            }
        }

        if (waitingForCorrection)
        {
            // Example: flagged at z=100, reaching z=110 gives -10 and clears the state, while
            // falling back to z=84 gives 16 and exceeds the limit of 15; values from 0 to 15 keep
            // waiting.
            float moveDifference = lampersOldPos.z - Lamper.LamperTransform.position.z;

            if(moveDifference < 0)
            {
                backwardsCheckTimer = 0;
                waitingForCorrection = false;

                if (Scene == "Tutorial")
                {
                    CustomEvent tutorialEvent = new CustomEvent("TutorialNotification");
                    tutorialEvent["TutorialNotification"] = "BackwardsMovementCorrected";
                    CustomEventStream.Instance.Broadcast(tutorialEvent,"TutorialEvent");
                }
            }
            else if(moveDifference > maxBackwardsMovement)
            {
                Lamper.LamperTransform.position = lampersOldPos;
                Baselamper.Instance.Die("WrongWay");
            }
        }
    }
}
