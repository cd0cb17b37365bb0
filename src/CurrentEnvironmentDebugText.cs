/*
 * Each frame, shows the current chunk's name and its environment node's name as chunk:environment
 * in a UI Text. When no chunk is current, it shows an empty string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class CurrentEnvironmentDebugText : MonoBehaviour {
    public LevelCreator levelCreator;
    private string Environment {
        get {
            var chunk = (Chunk)levelCreator.CurrentChunk;
            if (chunk != null) {
                var environmentNode = chunk.Environment;
                return chunk.name + ":" + environmentNode.name;
            }
            return String.Empty;
        }
    }
    private Text text;
    private void Start() {
        text = GetComponent<Text>();
    }
    private void Update() {
        text.text = Environment;
    }
}
