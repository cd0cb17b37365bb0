using UnityEngine;
using System.Collections;

public class PreloadNextLevel : MonoBehaviour {
	
	void Start () {
	
		StartCoroutine(LoadLevel());
	}
	
	void Update () {
	
	}
	
	IEnumerator LoadLevel()
	{
		AsyncOperation async = Application.LoadLevelAdditiveAsync("Gameplay");
		// With activation disabled the scene loads but is never switched to, and the coroutine
		// waits until activation is allowed.
		async.allowSceneActivation = false;
		
		yield return async;
	}
}
