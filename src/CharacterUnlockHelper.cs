using UnityEngine;

/// <summary>
/// Replaces default lamper with selected lamper for Self Awarenerss reveal
/// </summary>
public class CharacterUnlockHelper : MonoBehaviour {
    private WrapperSequenceLogic wrapper;
    public GameObject ReplacementPrefab;
    public GameObject replacement;

    // stip off (Clone) to prevent from being against defnitions
    string GetValidLamperName(string nameOfLamper)
    {
        string validLamperName = nameOfLamper;
        if (nameOfLamper.Contains("Clone"))
        {
            // Trims seven characters, the length of "(Clone)"; a later "InLantern" trim goes on
            // from the trimmed name.
            validLamperName = nameOfLamper.Substring(0, nameOfLamper.Length - 7);
        }
        if (nameOfLamper.Contains("InLantern"))
        {
            validLamperName = validLamperName.Substring(0, validLamperName.Length - 9);
        }
        return validLamperName;
    }

    void Awake() {
        var toUnlock = CharacterUnlockHandler.instance.LamperToUnlock;
        var dif = CharacterUnlockHandler.instance.UnlockDifficulty;

        // get iterate over and replace all instances of default lamper with selected lamper
        wrapper = GetComponent<WrapperSequenceLogic>();
        for(int i = 0; i < wrapper.sequences.Count; i++)
        {
            var seq = wrapper.sequences[i];
            foreach (var objSeq in seq.DesignObstaclePrefabs)
            {
                var prefab = objSeq.ObstaclePrefabs[0];
                if (prefab == ReplacementPrefab)
                {
                    objSeq.ObstaclePrefabs[0] = toUnlock;
                    objSeq.Difficulty = dif;
                    seq.Difficulty = dif;
                }
            }
        }
    }
}
