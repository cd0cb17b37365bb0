/*
 * Switches scenes by way of build index 4. LoadLevel disables Cardboard, spawns a persistent
 * object that holds the target name, and loads index 4. Once index 4 loads, the coroutine frees
 * memory, loads the target scene and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class IntermediateSceneTransitioner : MonoBehaviour
{
    [HideInInspector]
    public string NextScene;

    void OnLevelWasLoaded(int i)
    {
        if (i == 4)
            StartCoroutine(routine());
    }

    IEnumerator routine()
    {
        // Unity treats this non-special yield value like null and waits one frame.
        yield return 3;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        yield return null;
        Application.LoadLevel(NextScene);
        Destroy(gameObject);
    }

    public static void LoadLevel(string nextScene)
    {
        Cardboard c = FindObjectOfType<Cardboard>();
        c.enabled = false;

        GameObject go = new GameObject();
        DontDestroyOnLoad(go);
        IntermediateSceneTransitioner intermediate = go.AddComponent<IntermediateSceneTransitioner>();
        intermediate.NextScene = nextScene;

        Application.LoadLevel(4);
    }
}
