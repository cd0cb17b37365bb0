/*
 * Starts AudioManager.AudioFade on its AudioSource and survives scene loads. When a scene with
 * another build index loads, it runs a second AudioFade whose callback destroys the player;
 * reloading the starting scene keeps it.
 */
using UnityEngine;

public class MenuMusicPlayer : MonoBehaviour {
    private int loadedLevel;

    private void Awake() {
        loadedLevel = Application.loadedLevel;
    }

    private void Start() {
        DontDestroyOnLoad(gameObject);
        StartCoroutine(AudioManager.AudioFade(GetComponent<AudioSource>(), 0f, 1f, 2f, null));
    }

    private void OnLevelWasLoaded(int level) {
        if (level != loadedLevel) {
            StartCoroutine(AudioManager.AudioFade(GetComponent<AudioSource>(), 1f, 0f, 1f, new AudioManager.Callback(() => {
                Destroy(gameObject);
            })));
        }
    }
}
