/*
 * At Start, collects every descendant tagged Obstacle, including inactive ones, as spiders. Once
 * Catch gives it an object, each Update moves every spider toward that object's x and y while
 * keeping the spider's own z.
 */
using System.Collections.Generic;
using UnityEngine;

public class Web : MonoBehaviour {

	private GameObject CaughtObject;
	private List<GameObject> SpidersInWeb = new List<GameObject>();

	void Start () {
		GetSpiders ();
	}
	
	void Update () {
		if (CaughtObject != null) {
            foreach (GameObject spider in SpidersInWeb)
                {
                    Vector3 targetPos = new Vector3(CaughtObject.transform.position.x, CaughtObject.transform.position.y, spider.transform.position.z);
                    // Moves a fixed 0.2 units per frame, so speed depends on frame rate; at 60 fps
                    // that is 12 units per second.
                    spider.transform.position = Vector3.MoveTowards(spider.transform.position, targetPos, .2f);
                }
        }
	}

	public void Catch(GameObject gObject) {
		CaughtObject = gObject;
	}

	protected virtual void GetSpiders(){
		// The result includes the web's own transform, so the web itself is added if it is tagged
		// Obstacle.
		Transform[] webChildren = GetComponentsInChildren<Transform>(true);
		
		foreach (Transform spider in webChildren) {
			if (spider.gameObject.tag == "Obstacle") {
				SpidersInWeb.Add (spider.gameObject);
			}
		}
	}
}
