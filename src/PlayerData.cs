/*
 * Uses PlayerPrefs as the game's save store: coins, jewels, an ordered item list, power-up
 * strengths, per-lamper reveal and unlock state, per-lamper stat levels and level progress. Every
 * value is an int under a string key built from a fixed prefix or suffix plus a name or index, so
 * callers must spell names the same way on read and write. Items form a packed list
 * "Item0".."Item{n-1}" whose length is stored under "ItemCount"; StoreItem appends, and DeleteItem
 * and UseItem close the gap. A missing key reads as 0.
 */
using UnityEngine;
using System.Collections.Generic;
public static class PlayerData
{
    public static void SetPowerUpStrength(string ItemName, int Strength)
    {
        PlayerPrefs.SetInt("PowerUp" + ItemName, Strength);
    }

    public static void DeletePowerUp(string ItemName)
    {
        PlayerPrefs.DeleteKey("PowerUp" + ItemName);
    }
    /// <summary>
    /// Reads the item, then removes it and shifts later items down, so every index above this one
    /// drops by one. An index at or past ItemCount returns 0 and changes nothing.
    /// </summary>
    public static int UseItem(int index)
    {
        int item = PlayerPrefs.GetInt("Item" + index);
        DeleteItem(index);
        return item;
    }

    /// <summary>
    /// Returns item values in stored order; with no ItemCount key the count reads 0 and the list is
    /// empty.
    /// </summary>
    public static List<int> GetItems()
    {
        List<int> out_list = new List<int>();
        int count = PlayerPrefs.GetInt("ItemCount");

        for (int i = 0; i < count; i++)
        {
            out_list.Add( PlayerPrefs.GetInt("Item" + i));
        }
        return out_list;
    }
    public static void StoreItem(PowerUp powerup)
    {
        int currentCount = PlayerPrefs.GetInt("ItemCount");
        // The post-increment writes the new item at the old count and stores count plus one: with
        // count 2 it writes "Item2" and sets ItemCount to 3.
        PlayerPrefs.SetInt("Item" + currentCount++, (int)powerup.pType);
        PlayerPrefs.SetInt("ItemCount", currentCount);


    }

    public static void DeleteItem(int index)
    {
        int count = PlayerPrefs.GetInt("ItemCount");
        if (index < count)
        {

            // Moves each later item down one slot. With count 3 and index 1: Item1 = Item2, then
            // Item2 = Item3, which is absent and reads 0; slot "Item2" is then deleted and
            // ItemCount becomes 2.
            for (int i = index; i < count; i++)
            {
                int next = PlayerPrefs.GetInt("Item" + (i + 1));
                PlayerPrefs.SetInt("Item" + i, next);
            }
            PlayerPrefs.DeleteKey("Item" + --count);
            PlayerPrefs.SetInt("ItemCount", count);
        }
    }

    public static int GetCoinCount()
    {
        return PlayerPrefs.GetInt("Coins");
    }

    /// <summary>
    /// returns false if player does not have enough coins
    /// </summary>
    public static bool SubtractFromCoinCount(int coins, bool TakeAwayIfNotEnough = false)
    {
        // Works out the balance first: with 10 coins and a cost of 15 it is -5, so nothing is
        // saved unless TakeAwayIfNotEnough is set, which sets the balance to 0; either way false
        // is returned.
        coins = PlayerPrefs.GetInt("Coins") - coins;
        bool Success = false;

        if (coins >= 0)
        {
            PlayerPrefs.SetInt("Coins", coins);
            Success = true;
        }
        else if (TakeAwayIfNotEnough)
        {
            PlayerPrefs.SetInt("Coins", 0);
        }
        return Success;
    }

    public static void AddToCoinCount(int coins)
    {
        // Saves the new total before reporting, so the event's Value is the running total, not the
        // amount added.
        coins += PlayerPrefs.GetInt("Coins");
        PlayerPrefs.SetInt("Coins", coins);

        AM.AnalysisManager.ReportDesign(new AM.AnalysisEvent("coin_collected")
        {
            Value = coins,
        });

        AM.AnalysisEvent design;

        // The explicit cast throws if the current chunk is not a Chunk, so this method needs a
        // LevelCreator instance whose current chunk is a Chunk.
        Chunk chunk = (Chunk)LevelCreator.instance.CurrentChunk;

        design = new AM.AnalysisEvent("coin_collected");
        design.AddLayer("chunk");
        design.AddLayer(LevelCreator.instance.CurrentChunk.name);

        // Reports one layered event under the chunk's name and a second under its environment's
        // name.
        design = new AM.AnalysisEvent("coin_collected");
        design.AddLayer("chunk");
        design.AddLayer(chunk.name);
        AM.AnalysisManager.ReportDesign(design);

        design = new AM.AnalysisEvent("coin_collected");
        design.AddLayer("environment");
        design.AddLayer(
            chunk.Environment.name);

        AM.AnalysisManager.ReportDesign(design);
    }
    public static void SetCoinCount(int coins)
    {
        PlayerPrefs.SetInt("Coins", coins);
    }

    public static int GetJewelCount()
    {
        return PlayerPrefs.GetInt("Jewels");
    }

    /// <summary>
    /// returns false if player does not have enough jewels
    /// </summary>
    public static bool SubtractFromJewelCount(int jewels, bool TakeAwayIfNotEnough = false)
    {
        // Same rule as for coins: with 3 jewels and a cost of 5 the balance is kept, or set to 0
        // when TakeAwayIfNotEnough is set, and false is returned.
        jewels = PlayerPrefs.GetInt("Jewels") - jewels;
        bool Success = false;

        if (jewels >= 0)
        {
            PlayerPrefs.SetInt("Jewels", jewels);
            Success = true;
        }
        else if (TakeAwayIfNotEnough)
        {
            PlayerPrefs.SetInt("Jewels", 0);
        }
        return Success;
    }

    public static void AddToJewelCount(int jewels)
    {
        jewels += PlayerPrefs.GetInt("Jewels");
        PlayerPrefs.SetInt("Jewels", jewels);
    }
    public static void SetJewelCount(int jewels)
    {
        PlayerPrefs.SetInt("Jewels", jewels);
    }

    /// <summary>
    /// A lamper's state is one key: absent means hidden, 0 means revealed but locked, and 1 means
    /// unlocked. Having the key at all counts as revealed.
    /// </summary>
    public static bool isLamperRevealed(string LamperName)
    {
        return PlayerPrefs.HasKey("Lamper" + LamperName);
    }

    public static void RevealLamper(string LamperName)
    {
        PlayerPrefs.SetInt("Lamper" + LamperName, 0);
    }

    public static void LockLamper(string LamperName)
    {
        // Writes the same 0 as RevealLamper, so a locked lamper still counts as revealed.
        PlayerPrefs.SetInt("Lamper" + LamperName, 0);
    }

    public static void UnlockLamper(string LamperName)
    {
        PlayerPrefs.SetInt("Lamper" + LamperName, 1);
    }

    public static bool isLamperUnlocked(string LamperName)
    {
        return PlayerPrefs.GetInt("Lamper" + LamperName) == 1;
    }

    public static void HideLamper(string LamperName)
    {
        // Deleting the key makes both isLamperRevealed and isLamperUnlocked return false.
        PlayerPrefs.DeleteKey("Lamper" + LamperName);
    }

    /********* Lamper stats ********/

    public static void SetLamperAttributes(LamperAttributes attributes)
    {
        Debug.Log("Setting attributes for: " + attributes.LamperName);
        // Each key is the lamper name followed directly by a stat name; Get, Init, Reset and
        // CheckFor use the same six suffixes.
        PlayerPrefs.SetInt(attributes.LamperName + "TopSpeed", attributes.topSpeedLevel);
        PlayerPrefs.SetInt(attributes.LamperName + "Acceleration", attributes.accelerationLevel);
        PlayerPrefs.SetInt(attributes.LamperName + "Handling", attributes.handlingLevel);
        PlayerPrefs.SetInt(attributes.LamperName + "Special", attributes.specialLevel);
        PlayerPrefs.SetInt(attributes.LamperName + "Powerup", attributes.powerupLevel);
        PlayerPrefs.SetInt(attributes.LamperName + "Collection", attributes.collectionLevel);
    }

    /// <summary>
    /// Unlike ResetLamperAttributes this writes explicit zeros. Both read back as 0, but
    /// CheckForLamperAttributes returns true only after this one.
    /// </summary>
    public static void InitLamperAttributes(string LamperName)
    {
        PlayerPrefs.SetInt(LamperName + "TopSpeed", 0);
        PlayerPrefs.SetInt(LamperName + "Acceleration", 0);
        PlayerPrefs.SetInt(LamperName + "Handling", 0);
        PlayerPrefs.SetInt(LamperName + "Special", 0);
        PlayerPrefs.SetInt(LamperName + "Powerup", 0);
        PlayerPrefs.SetInt(LamperName + "Collection", 0);
    }

    public static LamperAttributes GetLamperAttributes(string LamperName)
    {
        LamperAttributes attributes = new LamperAttributes();
        attributes.topSpeedLevel = PlayerPrefs.GetInt(LamperName + "TopSpeed");
        attributes.accelerationLevel = PlayerPrefs.GetInt(LamperName + "Acceleration");
        attributes.handlingLevel = PlayerPrefs.GetInt(LamperName + "Handling");
        attributes.specialLevel = PlayerPrefs.GetInt(LamperName + "Special");
        attributes.powerupLevel = PlayerPrefs.GetInt(LamperName + "Powerup");
        attributes.collectionLevel = PlayerPrefs.GetInt(LamperName + "Collection");
        Debug.Log("Getting attributes for: " + LamperName);
        return attributes;
    }

    public static void ResetLamperAttributes(string LamperName)
    {
        PlayerPrefs.DeleteKey(LamperName + "TopSpeed");
        PlayerPrefs.DeleteKey(LamperName + "Acceleration");
        PlayerPrefs.DeleteKey(LamperName + "Handling");
        PlayerPrefs.DeleteKey(LamperName + "Special");
        PlayerPrefs.DeleteKey(LamperName + "Powerup");
        PlayerPrefs.DeleteKey(LamperName + "Collection");
    }

    public static bool CheckForLamperAttributes(string LamperName)
    {
        // 404 is the fallback for a missing key, so if any of the six keys is missing the result
        // is false; a stored value of exactly 404 also reads as missing.
        int temp = 404;
        temp = PlayerPrefs.GetInt(LamperName + "TopSpeed", 404);
        if (temp == 404)
        {
            return false;
        }
        temp = PlayerPrefs.GetInt(LamperName + "Acceleration", 404);
        if (temp == 404)
        {
            return false;
        }
        temp = PlayerPrefs.GetInt(LamperName + "Handling", 404);
        if (temp == 404)
        {
            return false;
        }
        temp = PlayerPrefs.GetInt(LamperName + "Special", 404);
        if (temp == 404)
        {
            return false;
        }
        temp = PlayerPrefs.GetInt(LamperName + "Powerup", 404);
        if (temp == 404)
        {
            return false;
        }
        temp = PlayerPrefs.GetInt(LamperName + "Collection", 404);
        if (temp == 404)
        {
            return false;
        }
        return true;
    }

    public static int GetHighLevel()
    {
        return PlayerPrefs.GetInt("HighLevel");
    }

    public static void SetHighLevel(int highLevel)
    {
        PlayerPrefs.SetInt("HighLevel", highLevel);
    }

    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("CurrentLevel");
    }

    public static void SetCurrentLevel(int currentLevel)
    {
        PlayerPrefs.SetInt("CurrentLevel", currentLevel);
    }

    public static void DeleteAllData()
    {
        // Clears every PlayerPrefs key, including keys written outside this class.
        PlayerPrefs.DeleteAll();
    }
}
