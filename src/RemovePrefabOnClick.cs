/*
 * On each left mouse press, casts a ray from the third camera through the pointer. When any hit is
 * this object's collider, it decrements Count on the SpawnPrefabOnClick found under the enclosing
 * menu item.
 */
using UnityEngine;

public class RemovePrefabOnClick : MonoBehaviour {

    SpawnPrefabOnClick spawner;
    /// <summary>
    /// Climbs from this transform to the first object, itself included, whose name ends in
    /// "MenuItem". If no such ancestor exists, it stops at the root.
    /// </summary>
    GameObject MenuItem
    {
        get
        {
            Transform current = transform;
            while (current.parent != null && !current.name.EndsWith("MenuItem"))
                current = current.parent;
            return current.gameObject;
        }
    }
	// Use this for initialization
	void Start () {
        spawner = MenuItem.GetComponentInChildren<SpawnPrefabOnClick>();
	}
   
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            CheckRayCast(2);
        }
	}
    
    void CheckRayCast(int cameraID)
    {
        // Index 2 needs at least three active cameras. With fewer, the array access throws.
        Ray ray = Camera.allCameras[cameraID].ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        foreach (RaycastHit hit in hits)
        {
            if (hit.collider == GetComponent<Collider>())
                RemovePrefab();
        }
    }
    void RemovePrefab()
    {
        spawner.Count--;
    }
}
