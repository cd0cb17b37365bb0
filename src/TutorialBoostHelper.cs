using UnityEngine;
using Norlanor.Framework;

/// <summary>
/// Shortens boost timings for the tutorial scene only.
/// </summary>
public class TutorialBoostHelper : MonoBehaviour
{
    float increment;
    BoostSystem lamperBoostSystem;
    LamperLifeHandler lifeHandler;
    public float tickDecay;
    // Use this for initialization
    void Start()
    {
        // Destroy takes effect at frame end, so the lines below still run in other scenes.
        if (Application.loadedLevelName != "Tutorial")
            Destroy(this);
        lamperBoostSystem = Baselamper.Instance.GetComponent<BoostSystem>();
        lifeHandler = Baselamper.Instance.GetComponent<LamperLifeHandler>();

        lifeHandler.boostTime = 5;
        lamperBoostSystem.FireballTime = 10;
    }
}
