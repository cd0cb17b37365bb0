/*
 * Spawns the player character when the scene wakes and links it to the camera rig. Awake finds the
 * tagged camera wrapper and calls Initiate. Initiate marks the character alive, instantiates the
 * prefab at (0,0,3) and names it from persisted data or the default name. It then points the
 * sensor's camera at the character, gives the character the sensor as its camera holder, and
 * briefly holds it still.
 */
using UnityEngine;
using System.Collections;

public class GamePlayInitialization : MonoBehaviour {

	private GameObject CameraWrapper;

	public GameObject LamperPrefab;
	public string DefaultLamperName;
	public void Awake(){
		CameraWrapper = GameObject.FindGameObjectWithTag("MainCameraWrapper");
		Initiate();
	}
	
	public void Initiate () {
 
		Baselamper.isAlive = true;
		
		GameObject lamper = Instantiate(LamperPrefab, new Vector3(0,0,3), Quaternion.identity);
		
		if(PersistantData.ContainsKey("CharacterName")){
			lamper.name = PersistantData.Get<string>("CharacterName");
		}else
			lamper.name = DefaultLamperName;

		GameObject sensor = CameraWrapper.GetComponentInChildren<Sensor>().gameObject;
		sensor.GetComponentInChildren<AbstractCamera>().Target = lamper;
		lamper.GetComponent<Baselamper>().CameraHolder = sensor; 

		StartCoroutine(PauseLamper());
	}
	
	/// <summary>
	/// Waits for the end of the current frame before reading the speed. It then sets the speed to
	/// zero for 0.45 seconds and restores the value it read.
	/// </summary>
	IEnumerator PauseLamper(){
		LamperMovement lamperMovement = Baselamper.Instance.gameObject.GetComponent<LamperMovement>();
		yield return new WaitForEndOfFrame();
		float speed = lamperMovement.currentSpeed;
		lamperMovement.currentSpeed = 0;
		yield return new WaitForSeconds(0.45f);
        lamperMovement.currentSpeed = speed;
	}
}
