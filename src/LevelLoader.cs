/*
 * Keeps a scene-wide LevelLoader reachable through CurrentInstance and loads scenes by name, by
 * position in the Levels list, or the first entry. Awake registers the instance and requires a
 * non-empty list. The index and default overloads read the list through that static instance, not
 * through this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelLoader : MonoBehaviour {
    private static LevelLoader instance = null;
    public static LevelLoader CurrentInstance {
        get {
            if (instance == null) {
                instance = GameObject.FindObjectOfType<LevelLoader>();
            }

            return instance;
        }
    }

    /// <summary>
    /// The LoaderChannel is used for custom events, <see cref="LoadSceneHandler"/>
    /// </summary>
    public const string LoaderChannel = "LevelLoader";
    public List<string> Levels;

    public int FallbackSceneIndex = 2;

    private void Awake() {
        instance = this;
        if (Levels.Count == 0) {
            throw new UnityException("You need at least one level to load to");
        }
    }

    public void TriggerAttachment(CustomEvent ce) { 
    }

    /// <summary>
    /// A null or empty name falls back to FallbackSceneIndex, which is a position in Levels and is
    /// clamped like any other index.
    /// </summary>
    public void Load(string levelName) {
        if (string.IsNullOrEmpty(levelName)) {
            Load(FallbackSceneIndex);
            return;
        }
        Application.LoadLevel(levelName);
    }

    /// <summary>
    /// Clamps index to the list range: with three levels, 5 loads Levels[2] and -1 loads Levels[0].
    /// </summary>
    public void Load(int index) {
        int arraylength = instance.Levels.Count;
        index = Mathf.Max(0, index);

        if (arraylength > 0) {
            arraylength--;
            Application.LoadLevel(instance.Levels[Mathf.Min(index, arraylength)]);
        }

    }

    public void Load() {
        if (instance.Levels.Count > 0) {
            Application.LoadLevel(instance.Levels[0]);
        }
    }
}
