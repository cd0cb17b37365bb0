/*
 * Instantiates and removes a UI prefab under this object in answer to logic notifications, showing
 * at most one at a time. Display looks up the event's Channel in UIPrefabDictionary, creates the
 * matching prefab and fades its FadeAlpha children in. Hide fades them out and destroys the
 * instance if its name contains the channel. isDisplayed blocks a second Display until a matching
 * Hide, and every event is ignored while this object is inactive in the hierarchy.
 */
using UnityEngine;
using Norlanor.Framework;

public class UISpawner : LogicListener 
{
    private FadeAlpha[] faders;
    private GameObject UIObject;
    private GameObject UIPrefab;
    private bool isDisplayed;
    private float FadeInTime = .2f;
    private float FadeOutTime = .2f;

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        if (!base.gameObject.activeInHierarchy)
            return;


        string Type = (string)logicEvent["Type"];
        switch (Type)
        {
            case "Notification":
                HandleNotification(logicEvent);
                break;
        }
    }
    private void HandleNotification(CustomEvent logicEvent)
    {
        string notification = (string)logicEvent["Notification"];

        switch (notification)
        {
            case "Display":
                HandleShow(logicEvent);
                break;

            case "Hide":
                HandleHide(logicEvent);
                break;
        }
    }

    private void HandleShow(CustomEvent logicEvent)
    {

        string channel = string.Empty;

        // The channel is read only while nothing is shown; an empty channel fails the check below,
        // so nothing spawns.
        if (logicEvent.ContainsKey("Channel") && !isDisplayed)
            channel = logicEvent["Channel"].ToString();

        bool isContained = UIPrefabDictionary.Instance.ContainsKey(channel);

        if (!isDisplayed && channel != string.Empty && isContained)
        {
            if (logicEvent.ContainsKey("CoinsToUnlock"))
            {
                // CoinsToUnlock must be stored as a boxed int for this cast.
                Show(channel, (int)logicEvent["CoinsToUnlock"]); //includes optional coins count
            }
            else
            {
                Show(channel);
            }
        }
    }

    private void HandleHide(CustomEvent logicEvent)
    {
        string channel = string.Empty;

        if (logicEvent.ContainsKey("Channel") && isDisplayed)
            channel = logicEvent["Channel"].ToString();

        if (isDisplayed)
        {
            Hide(channel);
        }
    }

    private void Show(string id, int coins = 0)
    {
        isDisplayed = true;
        UIPrefab = UIPrefabDictionary.Instance[id];
        // Parented with worldPositionStays false, so the prefab keeps its own local layout under
        // this object.
        UIObject = Instantiate(UIPrefab, Vector3.zero, Quaternion.identity);
        UIObject.transform.SetParent(this.transform, false);

        faders = UIObject.GetComponentsInChildren<FadeAlpha>();

        // Fade In
        foreach (FadeAlpha fader in faders)
        {
            // Alpha is set to 0 before the 0.2 s fade to 1 so the new UI does not flash at full
            // opacity.
            fader.SetAlpha(0);
            fader.Fade(FadeInTime, 1, 0);
        }
        // A count of 0 sends no UpdateText message.
        if (coins != 0)
            UIObject.BroadcastMessage("UpdateText", coins, SendMessageOptions.DontRequireReceiver);
    }

    private void Hide(string id)
    {
        // Unity names a clone after its prefab, so the channel used to show it matches here. A
        // Hide for another channel leaves it shown, while an empty id matches any name.
        if (!UIObject.name.Contains(id))
            return;
        isDisplayed = false;
        if (faders != null)
        {
            // Fade Out
            foreach (FadeAlpha fader in faders)
            {
                fader.Fade(FadeOutTime, 0, 0);
            }

            faders = null;
            // Deactivated at once and destroyed after FadeOutTime.
            UIObject.SetActive(false);
            Destroy(UIObject, FadeOutTime);
        }
    }
}
