/// <summary>
/// After a scene loads, resets the current level to 0 and the persisted start difficulty and level
/// type to 0 and "Forest".
/// </summary>
public class ResetLevelOnLoad : LogicSpeaker
{
    void OnLevelWasLoaded()
    {
        PlayerData.SetCurrentLevel(0);
        PersistantData.Instance["StartDifficulty"] = 0;
        PersistantData.Instance["StartLevelType"] = "Forest";
    }
}
