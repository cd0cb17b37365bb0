using UnityEngine;

/// <summary>
/// Test harness for object pools. A spawns from testSubject's own pool, S spawns by name through
/// PoolDictionary, and D by name with no position or rotation. Each spawned object is activated,
/// parented here and placed here.
/// </summary>
public class TestPoolThing : MonoBehaviour {

	public GameObject testSubject;
	private PoolLogicListener poolListener;

	// Use this for initialization
	void Start () {
		poolListener = testSubject.GetComponent<PoolLogicListener> ();
	}
	
	// Update is called once per frame
	void Update () {

		if( Input.GetKeyDown("a") )
		{
			GameObject newObject = poolListener.InstantiateFromThisPool(null, null, true);
			newObject.SetActive(true);
			newObject.transform.parent = transform;
			// Position is world-space, so setting it after the parent still puts the object
			// exactly at this transform.
			newObject.transform.position = transform.position;
		}
		
		if( Input.GetKeyDown("s") )
		{
			GameObject newObject = PoolDictionary.Instance.InstantiateFromPool("LaserPointer");
			newObject.SetActive(true);
			newObject.transform.parent = transform;
			newObject.transform.position = transform.position;
		}

		if( Input.GetKeyDown("d") )
		{
			GameObject newObject = PoolDictionary.Instance.InstantiateFromPool("SoftPowerUp", null, null);
			newObject.SetActive(true);
			newObject.transform.parent = transform;
			newObject.transform.position = transform.position;
		}

	}
}
