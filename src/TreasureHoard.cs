/*
 * Displays a treasure pile chosen from the player's coin count. The hoard with the highest
 * MinCoins not above that count is instantiated at this transform, replacing the previous pile.
 * Start and the SelectedCharacter notification run the same refresh, which does nothing unless the
 * count changed since the last refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureHoard : LogicListener
{
    [System.Serializable]
    public class Hoard
    {
        public GameObject VisualObj;
        public float MinCoins;
    }

    public List<Hoard> hoardObjects;
    private Hoard SelectedHoard;
    private GameObject CurrentHoard;
    /// <summary>
    /// Starts at 0, so a player with 0 coins gets no refresh at Start.
    /// </summary>
    private int coins;

    void Start()
    {
        int coinCount = PlayerData.GetCoinCount();
        if (coins != coinCount)
        {
            coins = coinCount;
            Hoard newHoard = GetHoard();
            // Hoards are compared by reference, so the same entry chosen again is not
            // re-instantiated.
            if (SelectedHoard != newHoard && newHoard.VisualObj != null)
            {
                SelectedHoard = newHoard;
                Destroy(CurrentHoard);
                CurrentHoard = Instantiate(SelectedHoard.VisualObj, transform.position, transform.rotation);
            }
            else if (newHoard.VisualObj == null)
            {
                // Reached when no hoard qualifies or the winner has no visual, leaving no pile
                // shown.
                Destroy(CurrentHoard);
            }
        }
    }

    private Hoard GetHoard()
    {
        // The fresh Hoard (MinCoins 0, no visual) is the fallback. With thresholds 0, 100 and 500
        // and 250 coins, the 100 entry wins; equal thresholds go to the later entry because of the
        // >= test.
        Hoard finalHoard = new Hoard();
        foreach (Hoard hoard in hoardObjects)
        {
            if (hoard.MinCoins >= finalHoard.MinCoins && hoard.MinCoins <= coins)
            {
                finalHoard = hoard;
            }
        }
        return finalHoard;
    }

    public override void LogicEventHandler(CustomEvent logicEvent)
    {
        string type = (string)logicEvent["Type"];
        switch (type)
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
            case "SelectedCharacter":
                HandleSelect(logicEvent);
                break;
        }
    }

    private void HandleSelect(CustomEvent logicEvent)
    {
        // Same refresh as Start, so a purchase made before this notification is reflected in the
        // pile.
        int coinCount = PlayerData.GetCoinCount();
        if (coins != coinCount)
        {
            coins = coinCount;
            Hoard newHoard = GetHoard();
            if (SelectedHoard != newHoard && newHoard.VisualObj != null)
            {
                SelectedHoard = newHoard;
                Destroy(CurrentHoard);
                CurrentHoard = Instantiate(SelectedHoard.VisualObj, transform.position, transform.rotation);
            }
            else if (newHoard.VisualObj == null)
            {
                Destroy(CurrentHoard);
            }
        }
    }
}
