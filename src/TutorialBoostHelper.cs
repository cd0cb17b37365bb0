/*
 * In the scene named "Tutorial", sets the player's boostTime to 5 and FireballTime to 10 at Start.
 * In any other scene the component removes itself.
 */
using UnityEngine;
using Norlanor.Framework;

public class TutorialBoostHelper : MonoBehaviour
{
    float increment;
    BoostSystem lamperBoostSystem;
    LamperLifeHandler lifeHandler;
    public float tickDecay;
    // Use this for initialization
    void Start()
    {
        if (Application.loadedLevelName != "Tutorial")
        {
            // Destroy(this) removes only this component, not its GameObject; the return skips the
            // lookups.
            Destroy(this);
            return;
        }
        lamperBoostSystem = Baselamper.Instance.GetComponent<BoostSystem>();
        lifeHandler = Baselamper.Instance.GetComponent<LamperLifeHandler>();

        lifeHandler.boostTime = 5;
        lamperBoostSystem.FireballTime = 10;
    }
}
