using Norlanor.Framework;
using UnityEngine;
/// <summary>
/// Spends jewels and/or coins to revive the player, drawing first on the run's tracker totals and
/// then on the saved PlayerData totals.
/// </summary>
public class ContinueHandler : MonoBehaviour {
    public bool jewelsAndCoins;
    public bool jewels = true;
    public bool coins;
    /// <summary>
    /// Cost is compared against run plus saved balances; the revive and the Continued event happen
    /// only when a payment succeeds.
    /// </summary>
    private void HandleContinue(int Cost) {
        Baselamper lamper = GameObject.FindGameObjectWithTag("Player").GetComponent<Baselamper>();
        LamperScoreTracker lst = lamper.GetComponent<LamperScoreTracker>();
        bool enough = false;
        // The mixed mode is checked first, so it overrides the jewels and coins flags.
        if (jewelsAndCoins) {
            // One coin counts as one jewel here; raising this makes coins worth less toward the
            // cost.
            int coinsValue = 1;
            if (lst.Coins / coinsValue + lst.Jewels + PlayerData.GetCoinCount() / coinsValue + PlayerData.GetJewelCount() >= Cost) {
                // owed is what remains after all jewels are used. For example, Cost 10, saved
                // jewels 3 and run jewels 2 gives owed = 5, to be paid in coins.
                int owed = Cost - PlayerData.GetJewelCount() - lst.Jewels;
                int shortfall;
                if (owed > 0) {
                    // shortfall is what run coins leave owing. With owed = 5 and 2 run coins,
                    // shortfall = 3 is taken from saved coins.
                    shortfall = owed * coinsValue - lst.Coins;
                    if (shortfall > 0) {
                        if (PlayerData.SubtractFromCoinCount(shortfall, false)) {
                            enough = true;
                            lst.Coins = 0;
                            lst.Jewels = 0;
                            lst.NewJewels = 0;
                            PlayerData.SetJewelCount(0);
                        }
                    } else {
                        enough = true;
                        lst.Coins = (lst.Coins - owed * coinsValue);
                        lst.Jewels = 0;
                        PlayerData.SetJewelCount(0);
                        lst.NewJewels = 0;
                    }
                } else {
                    // Jewels alone cover the cost, so run jewels are spent first and any remainder
                    // comes from saved jewels.
                    shortfall = Cost - lst.Jewels;
                    if (shortfall > 0) {
                        if (PlayerData.SubtractFromJewelCount(shortfall, false)) {
                            enough = true;
                            lst.Jewels = 0;
                        }
                    } else {
                        lst.Jewels = (lst.Jewels - Cost);
                        enough = true;
                    }
                }
            }
        } else if (jewels) {
            if (PlayerData.GetJewelCount() + lst.Jewels >= Cost) {
                // Run jewels are spent first; the shortfall they leave comes from saved jewels.
                int shortfall = Cost - lst.Jewels;
                Debug.LogWarning("Cost for testing: " + Cost);
                Debug.LogWarning("c = " + shortfall);
                if (PlayerData.SubtractFromJewelCount(Mathf.Max(shortfall, 0),false)) {
                    enough = true;
                    lst.Jewels = Mathf.Max(lst.Jewels - Cost, 0);
                }
            }
        } else if (coins) {
            if (lst.Coins + PlayerData.GetCoinCount() >= Cost) {
                // Run coins are spent first; the shortfall they leave comes from saved coins, and the
                // else branch runs when run coins cover the cost.
                int shortfall = Cost - lst.Coins;
                if (shortfall > 0) {
                    if (PlayerData.SubtractFromCoinCount(shortfall, false)) {
                        enough = true;
                        lst.Coins = 0;
                        lst.NewCoins = 0;
                    }
                } else {
                    enough = true;
                    lst.Coins = (lst.Coins - Cost);
                    lst.NewCoins = 0;
                }
            }
        }
        if (enough) {
            lamper.Revive();
            RaiseContinued();
            // Logging is optional and is skipped when no log instance exists.
            if (NorlanorLog.Instance != null) {
                NorlanorLog.Instance.LogRevive(LevelCreator.instance.CurrentChunk.ToString(), LevelCreator.instance.CurrentDifficulty, Time.timeSinceLevelLoad);
            }
        }
    }
    private void RaiseContinued() {
        NotificationEvent continued = new NotificationEvent("Continued");
        CustomEventStream.Instance.Broadcast(continued, "LevelSwitch");
    }
}
