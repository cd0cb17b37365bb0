/*
 * Each frame, writes the level creator's current difficulty into the attached UI Text, using
 * references cached at Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class CurrentDifficultyDebugText : MonoBehaviour {
    private LevelCreator creator;
    private Text text;
    private void Start() {
        creator = LevelCreator.instance;
        text = GetComponent<Text>();
    }
    private void Update() {
        text.text = creator.CurrentDifficulty.ToString();
    }
}
