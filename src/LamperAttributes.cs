using System;

/// <summary>
/// A lamper's stat levels, as PlayerData stores them.
/// </summary>
[Serializable]
public class LamperAttributes
{
    public string LamperName;
    public int topSpeedLevel;
    public int accelerationLevel;
    public int handlingLevel;
    public int specialLevel;
    public int powerupLevel;
    public int collectionLevel;
}
