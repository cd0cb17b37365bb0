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
		// Activation stays allowed, since nothing else holds this handle to allow it later: the
		// scene is added as soon as it has loaded.
		async.allowSceneActivation = true;
		
		yield return async;
	}
}
