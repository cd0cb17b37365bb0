/*
 * Counts left clicks on this object's collider and keeps one spawned prefab copy per count. The
 * count is shown as an "xN" suffix on the attached CustomText. Raising Count spawns copies in
 * front of the first camera, and lowering it destroys copies found by name.
 */
using UnityEngine;

[RequireComponent(typeof(CustomText))]
public class SpawnPrefabOnClick : MonoBehaviour
{
	/// <summary>
	/// Takes the nearest object, at or above this one, whose name ends in "MenuItem", then cuts
	/// eight characters and trims, so "Crate MenuItem" gives "Crate".
	/// </summary>
	private string PrefabName
	{
		get
		{
			string name = MenuItem.name;
			name = name.Remove(name.Length - ("MenuItem".Length));
			name = name.Trim();
			return name;
		}
	}

	private GameObject MenuItem
	{
		get
		{
			Transform menuItem = transform;
			while (menuItem.parent != null && !menuItem.name.EndsWith("MenuItem"))
				menuItem = menuItem.parent;
			return menuItem.gameObject;
		}
	}
	private int count;
	public int Count {
		get { return count; }
		// Negative values are ignored. The label is updated first, while count still holds the old
		// value whose suffix must be removed.
		set {
			if (value >= 0) {
				UpdateQuantity (value);
				while (count < value) {
					SpawnPrefab ();
					count ++;
				}
				while (count > value) {
					RemovePrefab ();
					count --;
				}
				count = value;
			}
		}
	}

	void Start() {
		text = GetComponent<CustomText> ();
		text.Content += "x0";
	}

	private CustomText text;
	private void UpdateQuantity(int newCount) {
		string oldCount = "x" + Count.ToString ();
		string newCountString = "x" + newCount.ToString();
		// Cuts as many characters as the old suffix has: going from 9 to 10 removes "x9" and
		// appends "x10".
		text.Content = text.Content.Remove (text.Content.Length - oldCount.Length);
		text.Content += newCountString;
	}

	void Update() {
		if (Input.GetMouseButtonDown (0)) {
			// Uses index 2 of Camera.allCameras, so at least three cameras must be active.
			CheckRayCast (2);
		}
	}

	private void CheckRayCast(int cameraID) {
		Ray ray = Camera.allCameras [cameraID].ScreenPointToRay (Input.mousePosition);
		RaycastHit[] hits = Physics.RaycastAll (ray);
		foreach (RaycastHit hit in hits) {
			if (hit.collider == GetComponent<Collider> ()) {
				Count++;
			}
		}
	}

	//instanciates prefab.
	private void SpawnPrefab() {
		GameObject prefab = Resources.Load<GameObject> ("Prefabs/" + this.PrefabName);
		Camera cam = Camera.allCameras [0];
		Vector3 spawnPos = cam.transform.position;
		spawnPos += cam.transform.forward * 10;
		GameObject copy = Instantiate (prefab, spawnPos, cam.transform.rotation);
		// Removing Unity's "(Clone)" suffix from the name is what lets RemovePrefab find the copy
		// by name.
		copy.name = prefab.name;
	}

	//destroys prefab.
	private void RemovePrefab()
	{
		GameObject copy = GameObject.Find (PrefabName);
		Destroy (copy);
	}
}
