/*
 * Each time it is enabled, styles a continue button by whether the player's coins cover the
 * continue cost for the chunks passed so far. The affordable state turns SelectContinue on,
 * restores the hover sprite captured in Awake and uses the success report key. The unaffordable
 * state turns SelectContinue off, swaps in ContinueButtonSprite, drops the hover Z displacement
 * and uses the fail key. Awake must run first, since both states use the components it caches.
 */
using Norlanor.Framework;
using UnityEngine;

public class CantContinueSpriteSwitcher : MonoBehaviour {
    public GameObject ContinueBackgroundObject;
    public TextMesh ContinueCostText;
    public Sprite ContinueButtonSprite;
    /// <summary>
    /// Given as bytes (0 to 255), which Color32 scales to Color's 0 to 1.
    /// </summary>
    public Color EnabledContinue = new Color32(246, 246, 183, 255);
    public Color DisabledContinue = new Color32(255, 189, 189, 255);
    public Vector3 EnabledDisplacement = new Vector3(0, -.71f);
    public Vector3 DisabledDisplacement = new Vector3(0, -.95f);

    /// <summary>
    /// The Hovered sprite as set in the scene, saved in Awake so EnableContinue can put it back
    /// after DisableContinue has replaced it.
    /// </summary>
    private Sprite defaultButtonSprite;
    private HoverSwitchSprite continueHoverSwitchSprite;
    private SelectContinue selectCont;
	
    int Cost
    {
        get
        {
            // Recomputed on every read from the current count of chunks passed.
            return G2U_GetContinueCost.GetContinueCost(LevelCreator.TotalChunksPassed);
        }
    }

    void Awake()
    {
        continueHoverSwitchSprite = ContinueBackgroundObject.GetComponent<HoverSwitchSprite>();
        defaultButtonSprite = continueHoverSwitchSprite.Hovered;
        selectCont = ContinueBackgroundObject.GetComponent<SelectContinue>();
    }

    void OnEnable()
    {
        // A coin count exactly equal to the cost is enough.
        if (PlayerData.GetCoinCount() >= Cost)
        {
            EnableContinue();
        }
        else
        {
            DisableContinue();
        }
    }

    private void DisableContinue()
    {
        selectCont.enabled = false;
        ContinueCostText.color = DisabledContinue;
        ContinueCostText.transform.localPosition = DisabledDisplacement;
        continueHoverSwitchSprite.Hovered = ContinueButtonSprite;
        continueHoverSwitchSprite.finalZDisplacement = 0;
        // EnableContinue sets these report keys back to the success key.
        GetComponentInChildren<HoverSwitchSprite>().reportKey = "continue_button_fail";
        GetComponentInChildren<CursorSelectable>().reportKey = "continue_button_fail";
    }

    private void EnableContinue()
    {
        selectCont.enabled = true;
        ContinueCostText.color = EnabledContinue;
        ContinueCostText.transform.localPosition = EnabledDisplacement;
        continueHoverSwitchSprite.Hovered = defaultButtonSprite;
        continueHoverSwitchSprite.finalZDisplacement = -.2f;
        GetComponentInChildren<HoverSwitchSprite>().reportKey = "continue_button";
        GetComponentInChildren<CursorSelectable>().reportKey = "continue_button";
    }
}
