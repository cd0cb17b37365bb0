/*
 * A character slot on the selection screen, locked or unlocked in PlayerData under this object's
 * name. On Start a locked character is dimmed through the _OverrideRate shader property, and an
 * unlocked one gets its state text set to Selected or Unlocked. A PurchaseYes action whose payload
 * equals this name buys the character with coins and raises a Selected notification on the Logic
 * stream. Hiding and revealing are per-frame coroutines that stop once the unlocked status differs
 * from what PlayerData reported as revealed at their start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterSelectionSlot : LogicListener
{
    public int CoinsToUnlock;
    public GameObject UIParent;
    public AudioClip UnlockSound;
    private GameObject lamper;
    private Animator animator;
    private bool status;

    [Range(0, 1)]
    public float OverrideStart;

    private Renderer[] renderers;

    public GameObject Lamper
    {
        get
        {
            if (lamper == null)
            {
                // Only direct children are scanned and the loop does not stop at a match, so the
                // last child whose name contains "Lamper" wins; with no match the scan repeats on
                // every read.
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("Lamper"))
                    {
                        lamper = child.gameObject;
                    }
                }
            }
            return lamper;
        }
    }

    public Animator Animator{
        get{
            if (animator == null)
            {
                animator = Lamper.GetComponentInChildren<Animator>();
            }
            return animator;
        }
    }

    public bool IsUnlocked
    {
        get
        {
            return status;
        }
    }

    private bool IsSelected
    {
        get
        {
            // Read from the IsSelected component on every access rather than cached.
            return GetComponent<IsSelected>().Selected;
        }
    }

    public Renderer[] Renderers
    {
        get
        {
            if (renderers == null)
            {
                renderers = GetComponentsInChildren<Renderer>();
            }
            return renderers;
        }
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        //process events
        if (logicEvent.ContainsKey ("Type"))
        {
            string type = (string)logicEvent["Type"];
            switch (type)
            {
                case "Action":
                HandleAction(logicEvent);
                    break;
            }
        }

    }

    private void HandleAction(CustomEvent logicEvent)
    {
        string action = (string)logicEvent["Action"];
        switch (action)
        {
            case "PurchaseYes":
                HandleYes(logicEvent);
                break;
        }
    }

    private void HandleYes(CustomEvent logicEvent)
    {
        string purchase = (string)logicEvent["PurchaseYes"];
        // Matched by GameObject name, the same key used for the PlayerData unlock lookups;
        // SelectionPurchase sends its Lamper's name here.
        if (purchase == this.name)
        {
            PurchaseLamper();
            CustomEvent purchaseEvent = new CustomEvent();
            purchaseEvent["Type"] = "Notification";
            purchaseEvent["Notification"] = "Selected";
            purchaseEvent["Selected"] = this.gameObject;
            AsyncRaiseLogicEvent(purchaseEvent, "Logic");
        }
    }

    void Start()
    {
        // A locked slot is dimmed, and an unlocked one only gets its text state; its materials are
        // left as they are.
        status = PlayerData.isLamperUnlocked(this.name);
        if (status == false)
        {
            HideLamper();
        }
        else //status is true, needs to be set to unlocked or selected if currently the lamper
        {
            var state = GetComponent<CharacterSelectStateTextControl>();
            if (IsSelected)
            {
                state.CurrentState = CharacterSelectStateTextControl.State.Selected;
            }
            else
            {
                state.CurrentState = CharacterSelectStateTextControl.State.Unlocked;
            }
        }
    }

    public bool PurchaseLamper()
    {
        bool success = false;
        // Everything below runs only when the coin subtraction reports success; otherwise the
        // method returns false with no state changed here.
        if (PlayerData.SubtractFromCoinCount(CoinsToUnlock, false))
        {
            UnlockLamper();
            var PurchaseEvent = new NotificationEvent("Purchase");
            CustomEventStream.Instance.Broadcast(PurchaseEvent, "Main");
            // Two design analytics events are reported, CoinSpentToUnlock and
            // Character_select_confirm with a coins_spent layer, both valued at the unlock cost.
            ReportCoinSpentToUnlock(CoinsToUnlock);
            var cse = new AM.AnalysisEvent("Character_select_confirm");
            cse.AddLayer("coins_spent");
            cse.Value = CoinsToUnlock; 
            AM.AnalysisManager.ReportDesign(cse);
            success = true;
        }
        return success;
    }

    private void ReportCoinSpentToUnlock(int cost)
    {
        AM.AnalysisEvent Event = new AM.AnalysisEvent("CoinSpentToUnlock");
        Event.Value = cost;
        AM.AnalysisManager.ReportDesign(Event);
    }
    public bool CanUnlock()
    {
        // The player can unlock when the balance covers the cost exactly: 100 coins against a cost
        // of 100 gives 0, which passes.
        return PlayerData.GetCoinCount() - CoinsToUnlock >= 0;
    }

    public void UnlockLamper()
    {
        // Guarding on PlayerData means a second unlock call neither replays the sound nor restarts
        // the reveal.
        if (!PlayerData.isLamperUnlocked(this.name))
        {
            if( UnlockSound != null )
                GetComponent<AudioSource>().PlayOneShot(UnlockSound);

            PlayerData.UnlockLamper(this.name);
            status = true;
            var state = GetComponent<CharacterSelectStateTextControl>();
            // Only a Locked text state is promoted; a Selected state is left as it is.
            if (state.CurrentState == CharacterSelectStateTextControl.State.Locked)
            {
                state.CurrentState = CharacterSelectStateTextControl.State.Unlocked;
            }

            RevealLamper();
        }
    }

    private void HideLamper()
    {
        foreach (Renderer render in Renderers)
        {
            foreach (Material mat in render.materials)
            {
                if (mat.HasProperty("_OverrideRate"))
                {
                    // Renderer.materials hands back per-renderer material instances, so the fade
                    // does not touch the shared assets; each matching material gets its own
                    // coroutine.
                    StartCoroutine(LerpOverrideRate(mat, OverrideStart, 0.1f));
                }
            }
        }
    }

    private void RevealLamper()
    {
        foreach (Renderer render in Renderers)
        {
            foreach (Material mat in render.materials)
            {
                if (mat.HasProperty("_OverrideRate"))
                {
                    StartCoroutine(LerpOverrideRate(mat, 0, 0.1f));
                }
            }
        }
    }

    private IEnumerator LerpOverrideRate(Material mat, float value, float delta)
    {
        // Captured once: the loop below quits as soon as the slot's unlocked status no longer
        // equals this value.
        bool starting = PlayerData.isLamperRevealed(this.name);
        float cur = mat.GetFloat("_OverrideRate");
        // The exact comparison ends because MoveTowards clamps its final step onto the target.
        // Going from 1 to 0 in steps of 0.1 takes ten frames.
        while (cur != value)
        {
            if (starting != status)
            {
                yield break;
            }
            cur = Mathf.MoveTowards(cur, value, delta);
            mat.SetFloat("_OverrideRate", cur);
            yield return null;
        }
    }
}
